// Stand-in for the pool's public HTTP API (a server that no machine here reaches). It answers,
// for both pools, the endpoints the app's data providers call, in the API's JSON shape, and
// computes every answer from a data file: pooldata.json beside it, or the file it is given.
// Each pool is reached under its API host as the first segment of the path, for example
// http://127.0.0.1:5080/api-etc.ethermine.org/miner/<address>/history.
// Usage: dotnet run --project stubs/PoolApi -- <port> [data file]
using System.Text.Json;
using System.Text.RegularExpressions;

namespace PoolApi
{
    public record Price(double Usd, double Btc);
    public record MinedBlock(long Number, string Miner, long Age);
    public record Sample(long Age, double ReportedHashrate, double CurrentHashrate, double AverageHashrate, int ValidShares, int InvalidShares, int StaleShares, int ActiveWorkers);
    public record Round(long Block, long Amount);
    public record Payout(long Age, long Amount);
    public record MinerData(List<Sample> History, List<Round> Rounds, List<Payout> Payouts, JsonElement Settings);

    /// <summary>
    /// One pool: its price, its mined blocks and its miners by address. Times are kept as ages in
    /// seconds and answered as Unix times.
    /// </summary>
    public record PoolData(Price Price, List<MinedBlock> MinedBlocks, Dictionary<string, MinerData> Miners);

    public static class PoolApiServer
    {
        public static void Main(string[] args)
        {
            var dataFile = args.Length > 1 ? args[1] : Path.Combine(AppContext.BaseDirectory, "pooldata.json");
            Start(int.Parse(args[0]), dataFile).WaitForShutdown();
        }

        /// <summary>
        /// Listens on 127.0.0.1 at the port (0 takes a free one, read back from Urls).
        /// </summary>
        public static WebApplication Start(int port, string dataFile)
        {
            var pools = JsonSerializer.Deserialize<Dictionary<string, PoolData>>(File.ReadAllText(dataFile), new JsonSerializerOptions(JsonSerializerDefaults.Web));
            var builder = WebApplication.CreateSlimBuilder();
            builder.Logging.ClearProviders();
            var app = builder.Build();
            app.Urls.Add($"http://127.0.0.1:{port}");

            app.MapGet("/{host}/poolStats", (string host) =>
                pools.TryGetValue(host, out var pool) ? Ok(PoolStats(pool)) : Results.NotFound());
            app.MapGet("/{host}/miner/{address}/{endpoint}", (string host, string address, string endpoint) =>
            {
                if (!pools.TryGetValue(host, out var pool))
                    return Results.NotFound();
                if (!Regex.IsMatch(address, "^(0x)?[0-9a-fA-F]{40}$"))
                    return Results.Json(new { status = "ERROR", error = "Invalid address" });
                var miner = pool.Miners.FirstOrDefault(m => string.Equals(m.Key, address, StringComparison.OrdinalIgnoreCase)).Value;
                var newest = miner?.History.OrderBy(s => s.Age).FirstOrDefault();
                if (newest == null)
                    return Ok("NO DATA");
                return endpoint switch
                {
                    "currentStats" => Ok(new
                    {
                        time = Time(newest.Age), lastSeen = Time(newest.Age), newest.ReportedHashrate, newest.CurrentHashrate, newest.AverageHashrate,
                        newest.ValidShares, newest.InvalidShares, newest.StaleShares, newest.ActiveWorkers,
                        unpaid = miner.Rounds.Sum(r => r.Amount) - miner.Payouts.Sum(p => p.Amount)
                    }),
                    "history" => Ok(miner.History.OrderByDescending(s => s.Age).Select(s => new
                    {
                        time = Time(s.Age), s.ReportedHashrate, s.CurrentHashrate, s.AverageHashrate, s.ValidShares, s.InvalidShares, s.StaleShares, s.ActiveWorkers
                    })),
                    "payouts" => Ok(miner.Payouts.OrderBy(p => p.Age).Select(p => new { paidOn = Time(p.Age), p.Amount })),
                    "rounds" => Ok(miner.Rounds.OrderByDescending(r => r.Block)),
                    "settings" => Ok(miner.Settings),
                    _ => Results.NotFound()
                };
            });

            app.StartAsync().GetAwaiter().GetResult();
            return app;
        }

        private static IResult Ok(object data) => Results.Json(new { status = "OK", data });

        private static long Time(long age) => DateTimeOffset.UtcNow.ToUnixTimeSeconds() - age;

        /// <summary>
        /// Sums the newest sample of each miner; a miner counts as active while it has workers.
        /// Blocks per hour counts the blocks mined in the last hour.
        /// </summary>
        private static object PoolStats(PoolData pool)
        {
            var newest = pool.Miners.Values.Select(m => m.History.OrderBy(s => s.Age).FirstOrDefault()).Where(s => s != null).ToList();
            return new
            {
                poolStats = new
                {
                    hashRate = newest.Sum(s => s.CurrentHashrate),
                    miners = newest.Count(s => s.ActiveWorkers > 0),
                    workers = newest.Sum(s => s.ActiveWorkers),
                    blocksPerHour = pool.MinedBlocks.Count(b => b.Age < 3600)
                },
                minedBlocks = pool.MinedBlocks.OrderBy(b => b.Age).Select(b => new { b.Number, b.Miner, time = Time(b.Age) }),
                price = pool.Price
            };
        }
    }
}
