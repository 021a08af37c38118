/*
 * Saves persisted progress through DataManager, resets the driver on the same data path as a new
 * session, and reloads to check that every field survives. A localization test checks that text
 * meshes and Localizer.getString take their text from the English dictionary.
 */
using System.IO;
using Example;
using UnityEngine;
using Xunit;
using static Example.Placeholder;

namespace GameTests
{
    /// <summary>Saving (job 7) and localized text (job 8).</summary>
    public class SavingTests : GameTest
    {
        static PersistedData Loaded()
        {
            // Returns the static DataManager.persistentData as filled by a freshly built
            // DataManager.
            Driver.Build(() => Make<DataManager>("Data"));
            return DataManager.persistentData;
        }

        [Fact]
        public void Job07_SavedProgressLoadsInTheNextSession()
        {
            PersistedData d = Loaded();
            d.Chapter2Unlocked = d.keyC2Collected = true;
            d.controllerBridge = 3;
            d.lastSavedPosX = 1.5f;
            d.lastSavedPosZ = -2f;
            d.gamepadButtonsMappedKeyCodes = new[] { KeyCode.JoystickButton3, KeyCode.JoystickButton7 };
            d.eventsInfo.Add(new GameEvent.Info { key = "ev_spider", stage = 2 });
            d.diamondsInfo.Add(new diamondC2.Info { key = "d1", unlocked = true, picked = true });
            d.doorsInfo.Add(new VerticalDoor.Info { key = "door1", open = true });
            DataManager.save();
            // Saving also writes screenshot.png into the data path.
            Assert.True(File.Exists(Path.Combine(dataPath, "screenshot.png")));

            // The reset keeps dataPath, so the next Loaded reads what save wrote.
            Driver.Reset(dataPath);
            d = Loaded();
            Assert.True(d.Chapter2Unlocked && d.keyC2Collected && !d.Chapter3Unlocked);
            Assert.Equal(3, d.controllerBridge);
            // lastSavedPosY was never set, so the expected 0 checks that its default survives the
            // round trip.
            Assert.Equal(new Vector3(1.5f, 0f, -2f), new Vector3(d.lastSavedPosX, d.lastSavedPosY, d.lastSavedPosZ));
            Assert.Equal(new[] { KeyCode.JoystickButton3, KeyCode.JoystickButton7 }, d.gamepadButtonsMappedKeyCodes);
            Assert.Equal("ev_spider 2", d.eventsInfo[0].key + " " + d.eventsInfo[0].stage);
            Assert.True(d.diamondsInfo[0].key == "d1" && d.diamondsInfo[0].unlocked && d.diamondsInfo[0].picked);
            Assert.True(d.doorsInfo[0].key == "door1" && d.doorsInfo[0].open);
        }

        [Fact]
        public void Job07_ASmallerSaveReplacesALargerOne()
        {
            PersistedData d = Loaded();
            // Twenty events make the first save larger than the second. The empty list read back
            // shows that the later, smaller save replaced the earlier one entirely.
            for (int i = 0; i < 20; i++)
                d.eventsInfo.Add(new GameEvent.Info { key = "ev" + i });
            DataManager.save();
            d.eventsInfo.Clear();
            DataManager.save();
            Driver.Reset(dataPath);
            Assert.Empty(Loaded().eventsInfo);
        }

        [Fact]
        public void Job08_TextsComeFromTheEnglishDictionary()
        {
            tk2dTextMesh keyed = null, authored = null;
            Driver.Build(() =>
            {
                Make<Localizer>("Localizer").EnglishDictionaryTxtAsset = Services.Dictionary();
                keyed = Make<tk2dTextMesh>("Keyed");
                keyed.gameObject.AddComponent<TextMeshBridge>().localizeKey = "GetHint";
                authored = Make<tk2dTextMesh>("Authored");
                authored.text = "as authored";
                // This mesh has no localizeKey, so it keeps its authored text. The keyed mesh
                // takes the dictionary value, turning GetHint into Get Hint.
                authored.gameObject.AddComponent<TextMeshBridge>();
            });
            Driver.Step();
            Assert.Equal("Get Hint", keyed.text);
            Assert.Equal("as authored", authored.text);
            Assert.Equal("Use Hint", Localizer.getString("UseHint"));
            // A missing key yields an empty string and logs a line naming the key.
            Assert.Equal("", Localizer.getString("NoSuchKey"));
            Assert.True(Logged("Key not present in dictionary - NoSuchKey"));
        }
    }
}
