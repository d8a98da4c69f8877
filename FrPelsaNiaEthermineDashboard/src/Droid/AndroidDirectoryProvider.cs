/*
 * Supplies the platform base directory for core services: the MyDocuments special folder path,
 * returned through Path.Combine with no other segments.
 */
using System;
using System.IO;
using Fr.PelsaNia.EthermineDashboard.Core.Services.Interfaces;

namespace Fr.PelsaNia.EthermineDashboard.Droid {
    public class AndroidDirectoryProvider : IDirectoryProvider {
        public string BaseDirectory() {
            string documentsPath = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);
            return Path.Combine(documentsPath);
        }
    }
}
