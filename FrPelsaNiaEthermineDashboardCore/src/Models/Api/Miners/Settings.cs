namespace Fr.PelsaNia.EthermineDashboard.Core.Models.Api.Miners
{
    /// <summary>
    /// https://api.ethermine.org/miner/:miner/settings
    /// { "status": "OK", "data": { "minPayout": 1000000000000000000 } }
    /// </summary>
    public class Settings
    {
        public string Status { get; set; }
    }
}
