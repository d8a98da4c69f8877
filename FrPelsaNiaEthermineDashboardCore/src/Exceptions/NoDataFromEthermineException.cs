using System;

namespace Fr.PelsaNia.EthermineDashboard.Core.Exceptions
{
    /// <summary>
    /// Exception thrown when trying to get data which require an /currentStats when 
    /// there are no data in this object, for instance for an address which did not started to mine 
    /// </summary>
    public class NoDataFromEthermineException : Exception
    {
        public NoDataFromEthermineException() : base() { }
        public NoDataFromEthermineException(string message) : base(message) { }
        /// <summary>
        /// The message goes through string.Format, so a malformed placeholder throws
        /// FormatException instead of building this exception.
        /// </summary>
        public NoDataFromEthermineException(string format, params object[] args) : base(string.Format(format, args)) { }
        /// <summary>
        /// A (string, Exception) call binds here rather than to a params overload, so its message
        /// is never formatted.
        /// </summary>
        public NoDataFromEthermineException(string message, Exception innerException) : base(message, innerException) { }
        public NoDataFromEthermineException(string format, Exception innerException, params object[] args) : base(string.Format(format, args), innerException) { }
    }
}
