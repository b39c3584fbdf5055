using CysaTix.XNAEngine;
using CysaTix.XNAEngine.Sounds;
using System.Linq;
using System.Xml.Linq;

namespace CysaTix.CrazyOwl.Scenes
{
    /// <summary>
    /// Базовая сцена, которая предоставляет способ проигрывания фоновой мелодии для дочерних сцен.
    /// Она нужна, чтобы не утомлять слуха слушателя музыкой. 
    /// 
    /// <example>
    /// &lt;Scene Song="DearJim"&gt;
    ///       &lt;SceneObject Name="Background" Texture="Textures/background"/&gt;
    ///                 &lt;SceneObject Name="Menu" Texture="Textures/Cloud"/&gt;
    ///                 &lt;SceneObject Name="MenuContent"/&gt;
    ///                 &lt;SceneObject Name="Splash" Texture="Textures/Owl"/&gt;
    ///                 &lt;SceneObject Name="Score" Texture="Textures/TextSheet" IsFontTexture="True"/&gt;
    ///&lt;/Scene&gt;
    /// </example>
    /// </summary>
    public class BaseScene : GameScene
    {
        /// <summary>
        /// Plays the song named in the scene data each time the scene is activated.
        /// </summary>
        public BaseScene(string sceneName)
            : base(sceneName)
        {
        }

        public override void Activated()
        {
            // The base activation runs before the song is looked up in SceneData.
            base.Activated();
            // Uses the first Scene element anywhere in the data. If the element or its Song
            // attribute is missing, or the name is empty, no song is started.
            XElement scene = SceneData.Descendants("Scene").FirstOrDefault();
            XAttribute songAttribute = scene != null ? scene.Attribute("Song") : null;
            string songName = songAttribute != null ? songAttribute.Value : null;
            if (!string.IsNullOrEmpty(songName))
            {
                SoundsProvider.PlaySong(songName);
            }
        }
        public override void Initialize()
        {
            base.Initialize();
            // Set after base.Initialize, so the background's colour also applies to its children.
            _background.ApplyColorToChildren = true;
        }
    }
}
