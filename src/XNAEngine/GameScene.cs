/*
 * Holds one screen's objects, builds them from XML scene data, and passes the game loop's
 * initialize, load, update and draw calls on to them. Objects can be added by code before
 * Initialize; the XML objects then follow, each with its nested elements as children. Buttons,
 * Texts and GetButton search the whole tree, children included, while Update and Draw reach only
 * the top-level list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Microsoft.Xna.Framework.Content;

namespace CysaTix.XNAEngine
{
    public enum GameSceneModes
    {
        InAnimation,
        Normal,
        OutAnimation,
        OutTranslation,
        InTranslation,
        OffScreen,
    };

    public enum SceneTranslationModes
    {
        None,
        SlideToLeft,
        FadeOut,
    };

    public enum TextAlignment
    {
        Top,
        Left,
        Middle,
        Right,
        Bottom,
        TopLeft,
        TopRight,
        BottomLeft,
        BottomRight,
    };

    /// <summary>
    /// A screen of objects built from its XML data: each SceneObject element becomes a button
    /// when it has an Action, a text when it has a Font, a touchable sprite when Touchable is
    /// True, and a plain sprite otherwise, with its nested elements as children.
    /// </summary>
    public class GameScene
    {
        /// <summary>
        /// Set in Initialize to the first top-level object tagged "Background" when that object is
        /// a GameSprite; otherwise it stays null.
        /// </summary>
        protected GameSprite _background;

        public GameScene(string sceneName)
        {
            SceneName = sceneName;
            CanNavigateTo = true;
            Mode = GameSceneModes.Normal;
            SceneObjects2D = new List<GameObject2D>();
        }

        public string SceneName { get; private set; }
        public XDocument SceneData { get; set; }
        public GameSceneModes Mode { get; set; }
        public bool CanNavigateTo { get; set; }
        public bool IsLoaded { get; private set; }
        public List<GameObject2D> SceneObjects2D { get; private set; }

        /// <summary>
        /// Every button in the scene, children of other objects included.
        /// </summary>
        public List<GameButton> Buttons
        {
            get { return AllObjects(SceneObjects2D).OfType<GameButton>().ToList(); }
        }

        public List<TextPrinter> Texts
        {
            get { return AllObjects(SceneObjects2D).OfType<TextPrinter>().ToList(); }
        }

        public GameButton GetButton(string action)
        {
            return Buttons.FirstOrDefault(f => f.Action == action);
        }

        public void AddSceneObject(GameObject2D sceneObject)
        {
            // An object already in the list is skipped, so adding the same instance twice leaves
            // one entry.
            if (!SceneObjects2D.Contains(sceneObject))
                SceneObjects2D.Add(sceneObject);
        }

        public void RemoveSceneObject(GameObject2D sceneObject)
        {
            SceneObjects2D.Remove(sceneObject);
        }

        /// <summary>
        /// Objects added before this call are kept; those of the scene data are added after them.
        /// </summary>
        public virtual void Initialize()
        {
            // With no scene data, only the objects added beforehand are initialized.
            if (SceneData != null)
                foreach (var element in SceneData.Root.Elements("SceneObject"))
                    AddSceneObject(CreateObject(element));
            // Only top-level objects are searched, so a child tagged "Background" is not found.
            _background = SceneObjects2D.FirstOrDefault(f => f.Tag == "Background") as GameSprite;
            foreach (var sceneObject in SceneObjects2D)
                sceneObject.Initialize();
        }

        public virtual void LoadContent(ContentManager contentManager)
        {
            foreach (var sceneObject in SceneObjects2D)
                sceneObject.LoadContent(contentManager);
            // Set only after every object has loaded its content.
            IsLoaded = true;
        }

        public virtual void Update(RenderContext renderContext)
        {
            // Iterates over a copy so an object's Update may add or remove scene objects without
            // breaking the loop.
            foreach (var sceneObject in SceneObjects2D.ToList())
                sceneObject.Update(renderContext);
        }

        public virtual void Draw(RenderContext renderContext)
        {
            // OrderBy is stable: objects are drawn from lowest to highest Z, and those with equal
            // Z keep their list order, so with Z values 2, 0, 2 the order is the second, first,
            // third.
            foreach (var sceneObject in SceneObjects2D.OrderBy(f => f.Z))
                sceneObject.Draw(renderContext);
        }

        public virtual void Activated()
        {
        }

        public virtual void Deactivated()
        {
        }

        /// <summary>
        /// The first matching rule wins, so an element with both Action and Font becomes a button
        /// and its Font is ignored. A text element needs an Alignment attribute naming a
        /// TextAlignment member, since Enum.Parse fails on a missing or unknown name.
        /// </summary>
        private static GameObject2D CreateObject(XElement element)
        {
            string texture = (string)element.Attribute("Texture");
            GameObject2D sceneObject;
            if (element.Attribute("Action") != null)
                sceneObject = new GameButton(texture, (string)element.Attribute("Action"));
            else if (element.Attribute("Font") != null)
                sceneObject = new TextPrinter((string)element.Attribute("Font"), (string)element.Attribute("Text") ?? "",
                    (TextAlignment)Enum.Parse(typeof(TextAlignment), (string)element.Attribute("Alignment")));
            else if ((string)element.Attribute("Touchable") == "True")
                sceneObject = new GameSpriteTouchable(texture);
            else
                sceneObject = new GameSprite(texture);

            sceneObject.Tag = (string)element.Attribute("Name");
            // The nullable casts turn a missing X, Y or Z attribute into 0, so an element with
            // only X="10" is placed at (10, 0) with Z 0.
            sceneObject.Translate((float?)element.Attribute("X") ?? 0, (float?)element.Attribute("Y") ?? 0);
            sceneObject.Z = (int?)element.Attribute("Z") ?? 0;
            foreach (var child in element.Elements("SceneObject"))
                sceneObject.AddChild(CreateObject(child));
            return sceneObject;
        }

        /// <summary>
        /// Lazy depth-first walk, each object before its children: a top-level A with child B,
        /// followed by C, yields A, B, C.
        /// </summary>
        private static IEnumerable<GameObject2D> AllObjects(IEnumerable<GameObject2D> sceneObjects)
        {
            foreach (var sceneObject in sceneObjects)
            {
                yield return sceneObject;
                foreach (var child in AllObjects(sceneObject.Children))
                    yield return child;
            }
        }
    }
}
