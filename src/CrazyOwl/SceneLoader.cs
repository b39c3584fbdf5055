/*
 * Reads the scene list from Data/Scenes.xml and registers one scene per Scene element with the
 * scene manager. Each scene gets its own document, loaded from Data/Scenes/<Name>.xml. The same
 * list document is then scanned for Sound, Song and Font elements, and their Name attributes go to
 * the sound and font providers. LoadScenes is the entry point and fills the static document that
 * LoadSounds reads afterwards.
 */
using System;
using System.Linq;
using CysaTix.CrazyOwl.Scenes;
using CysaTix.XNAEngine;
using CysaTix.XNAEngine.Sounds;
using System.Xml.Linq;

namespace CysaTix.CrazyOwl
{
    /// <summary>
    /// Loads the scenes data from the xml file and cretate the corresponding scene
    /// </summary>
    public class SceneLoader
    {
        /// <summary>
        /// Shared between LoadScenes and LoadSounds; each LoadScenes call replaces it with a
        /// freshly loaded document.
        /// </summary>
        private static XDocument _loadedData;

        public static void LoadScenes()
        {
            _loadedData = XMLLoader.LoadDocument("Data/Scenes.xml");

            //  Get scenes
            var scenes = _loadedData.Descendants("Scene").ToList();

            if (scenes != null)
                foreach (var item in scenes)
                {
                    string sceneName = item.Attribute("Name").Value;
                    // Only the types Menu and GameLevel create scenes; a Scene element with any
                    // other Type is skipped without error.
                    switch (item.Attribute("Type").Value)
                    {
                        case "Menu":
                            SceneManager.AddGameScene(new MenuScene(sceneName)
                            {
                                SceneData = XMLLoader.LoadDocument(string.Format("Data/Scenes/{0}.xml", sceneName))
                            });
                            break;
                        case "GameLevel":
                            SceneManager.AddGameScene(new GameLevelScene(sceneName)
                            {
                                SceneData = XMLLoader.LoadDocument(string.Format("Data/Scenes/{0}.xml", sceneName))
                            });
                            break;
                    }
                }
            // Runs only after the loop and relies on _loadedData having just been set above.
            LoadSounds();
        }

        private static void LoadSounds()
        {
            // Descendants matches elements at any depth, so Sound, Song and Font entries are found
            // wherever they sit in the document.
            var temp = _loadedData.Descendants("Sound").ToList();
            if (temp != null)
                foreach (var item in temp)
                {
                    SoundsProvider.AddSound(item.Attribute("Name").Value);
                }
            temp = _loadedData.Descendants("Song").ToList();
            if (temp != null)
                foreach (var item in temp)
                {
                    SoundsProvider.AddSong(item.Attribute("Name").Value);
                }

            var tempFont = _loadedData.Descendants("Font").ToList();
            if (tempFont != null)
                foreach (var item in tempFont)
                {
                    FontsProvider.AddFont(item.Attribute("Name").Value);
                }
        }
    }
}
