/*
 * Checks AppSettings: that a written config file reads back with its keys, values and order, that
 * reading a missing file returns false and empties the store, how the indexer and Add treat keys,
 * and that CopyStream starts at the input's position.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.IsolatedStorage;
using System.Linq;
using Xunit;

namespace StandClock.Tests
{
    public class AppSettingsTests
    {
        /// <summary>
        /// Each test that uses the store puts it into the state it checks before asserting, so no
        /// result rests on what an earlier test left there.
        /// </summary>
        private readonly AppSettings _settings = AppSettings.GetSettings();

        [Fact]
        public void WriteThenReadKeepsKeysValuesAndOrder()
        {
            _settings.Clear();
            _settings.Add("b", "2");
            _settings["a"] = "1";
            _settings["c"] = "3";
            Assert.True(_settings.WriteConfig("order.xml"));
            _settings.Clear();

            Assert.True(_settings.ReadConfig("order.xml"));
            // The expected order is insertion order, b through Add and then a and c through the
            // indexer, not alphabetical order.
            Assert.Equal(new[] { "b", "a", "c" }, _settings.Keys.Cast<string>());
            Assert.Equal(new[] { "2", "1", "3" }, _settings.Values.Cast<string>());
        }

        [Fact]
        public void ReadConfigOfAMissingFileEmptiesTheStore()
        {
            _settings["left"] = "over";
            Assert.False(_settings.ReadConfig("missing.xml"));
            Assert.Equal(0, _settings.Count);
        }

        [Fact]
        public void TheIndexerAddsAndOverwritesAndAddRefusesAPresentKey()
        {
            _settings.Clear();
            var changed = new List<string>();
            _settings.PropertyChanged += (sender, e) => changed.Add(e.PropertyName);

            // Reading an absent key is expected to give an empty string rather than throw.
            Assert.Equal("", _settings["k"]);
            _settings["k"] = "1";
            _settings["k"] = "2";
            Assert.Equal("2", _settings["k"]);
            Assert.Equal(1, _settings.Count);
            Assert.True(_settings.ContainsValue("2"));
            // PropertyChanged is expected once per indexer write, named by the key; the read of k
            // raises none.
            Assert.Equal(new[] { "k", "k" }, changed);
            Assert.Throws<ArgumentException>(() => _settings.Add("k", "3"));

            // Removing an absent key is expected not to throw and to leave the other keys in
            // place.
            _settings.Remove("j");
            Assert.True(_settings.ContainsKey("k"));
        }

        [Fact]
        public void CopyStreamCopiesFromTheCurrentPosition()
        {
            IsolatedStorageFile store = IsolatedStorageFile.GetUserStoreForApplication();
            // Position 2 skips the bytes 1 and 2, so the copy should hold only 3, 4 and 5.
            var input = new MemoryStream(new byte[] { 1, 2, 3, 4, 5 }) { Position = 2 };
            using (IsolatedStorageFileStream output = store.CreateFile("copy.bin"))
                AppSettings.CopyStream(input, output);

            using (IsolatedStorageFileStream copy = store.OpenFile("copy.bin", FileMode.Open))
            {
                var copied = new MemoryStream();
                copy.CopyTo(copied);
                Assert.Equal(new byte[] { 3, 4, 5 }, copied.ToArray());
            }
        }
    }
}
