using System;
using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    /// <summary>
    /// The game started once, as the host example starts it: the engine and the game keep static state,
    /// so every test runs on this one game, one after another.
    /// </summary>
    public sealed class GameFixture : IDisposable
    {
        public readonly string SaveFolder = Path.Combine(Path.GetTempPath(), "renrinex-tests-" + Guid.NewGuid().ToString("N"));

        /// <summary>Whether the game had started 2.5 s in: the logo's fade, shine and pause take 2.8 s.</summary>
        public readonly bool StartedBeforeTheLogoEnded;

        public GameFixture()
        {
            Program.Start(Program.FindDataRoot(), SaveFolder);
            Program.Wait(2.5f);
            StartedBeforeTheLogoEnded = RENRINEX.GameManager.Instance.IsGameStart;
            Program.Wait(2.5f);
        }

        public void Dispose()
        {
            try { Directory.Delete(SaveFolder, true); } catch (IOException) { }
        }
    }

    [CollectionDefinition("game")]
    public class GameCollection : ICollectionFixture<GameFixture> { }
}
