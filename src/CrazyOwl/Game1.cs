using System;
using System.Xml.Linq;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using CysaTix.XNAEngine;
using CysaTix.CrazyOwl.Scenes;
using CysaTix.XNAEngine.Sounds;
using Microsoft.Xna.Framework.Media;

namespace CysaTix.CrazyOwl
{
    /// <summary>
    /// This is the main type for your game.
    /// </summary>
    public class Game1 : Microsoft.Xna.Framework.Game
    {
        
        private GraphicsDeviceManager graphics;
        private SpriteBatch spriteBatch;
        
        /// <summary>
        /// The loading sprites are drawn only until IsLoaded turns true; after that the scene
        /// manager handles all drawing.
        /// </summary>
        private GameSprite _loadingScreen = new GameSprite("Textures/bg");
        private GameSprite _loadingAnimation = new GameSprite("Animations/bird");



        public Game1()
        {
            graphics = new GraphicsDeviceManager(this);

            Content.RootDirectory = "Content";

            graphics.SupportedOrientations = DisplayOrientation.Portrait | DisplayOrientation.PortraitDown;
            graphics.PreferMultiSampling = true;
            graphics.IsFullScreen = true; 
           
            IsMouseVisible = true;

            // Extend battery life under lock.
            TargetElapsedTime = TimeSpan.FromTicks(333333);
            // 333333 ticks is about 33.3 ms, so roughly 30 updates per second. While the game is
            // inactive, it sleeps one second between frames.
            InactiveSleepTime = TimeSpan.FromSeconds(1);

           
        }



        /// <summary>
        /// Determines if loading process is complete
        /// </summary>
        public bool IsLoaded
        {
            // Update and Draw switch from the loading screen to the scenes only when all three
            // providers report loaded.
            get { return SceneManager.IsLoaded && SoundsProvider.IsLoaded && FontsProvider.IsLoaded;  }
        }


        /// <summary>
        /// Allows the game to perform any initialization it needs to before starting to run.
        /// This is where it can query for any required services and load any non-graphic
        /// related content.  Calling base.Initialize will enumerate through any components
        /// and initialize them as well.
        /// </summary>
        protected override void Initialize()
        {
            _loadingScreen.Initialize();
         
            // AutoPlay is off, so LoadContent starts this animation explicitly. Frames 0,1,0
            // repeat, switching every 15 units of FrameInterval.
            _loadingAnimation.FrameAnimation = new XNAEngine.Animations.FrameAnimation(XElement.Parse(@"<Animation
          Type=""FrameAnimation""
          FrameInterval=""15""
          Frames=""2""
          FramesOrder=""0,1,0""
          IsLooping=""true""
          FramesInRow=""2""
          AutoPlay=""false""
          PlayOnClick=""true""
          />"));
            _loadingAnimation.Initialize();
            _loadingAnimation.Translate(600, 300);
            _loadingAnimation.Scale(1.3f);

            

            // The render context needs the device and content manager before the settings and
            // scenes below can use them.
            SceneManager.RenderContext.GraphicsDevice = graphics.GraphicsDevice;
            SceneManager.RenderContext.GlobalContentManager = Content;            
            
            Settings.ApplySettings();
            ReviewBugger.CheckNumOfRuns();
            
            SceneManager.RenderContext.ViewSize = new Vector2(540, 848);

            SceneLoader.LoadScenes();

            // "Menu" is also the name the back button checks before sending the app to the
            // background.
            SceneManager.SetActiveScene("Menu", SceneTranslationModes.None);
            SceneManager.Initialize();

           
            base.Initialize();
        }

        
        /// <summary>
        /// LoadContent will be called once per game and is the place to load
        /// all of your content.
        /// </summary>
        protected override void LoadContent()
        {            
            spriteBatch = new SpriteBatch(GraphicsDevice);            
            // Draw uses this batch from the render context during loading, so it must be set
            // before the first Draw.
            SceneManager.RenderContext.SpriteBatch = spriteBatch;

            Window.SetResumer(new Microsoft.Xna.Framework.ResumeManager(
                Services, spriteBatch, "Textures/award", 1, 0.02f));
            
            _loadingAnimation.LoadContent(Content);
            _loadingScreen.LoadContent(Content);
            
            // Started here because the animation's data turns AutoPlay off.
            _loadingAnimation.FrameAnimation.PlayAnimation();

            SoundsProvider.IsMusicEnabled = true;
            XNAEngine.Extensions.LoadContent(Content);            
        }


        /// <summary>
        /// UnloadContent will be called once per game and is the place to unload
        /// all content.
        /// </summary>
        protected override void UnloadContent()
        {
        }


        /// <summary>
        /// Allows the game to run logic such as updating the world,
        /// checking for collisions, gathering input, and playing audio.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        protected override void Update(GameTime gameTime)
        {
            // Only one load step runs per Update, so the loading animation keeps running between
            // steps. Sounds load first, then fonts, then scenes.
            if (!IsLoaded)
            {
                // The scene manager's Update is not called yet, so the loading sprites get the
                // time through the render context.
                SceneManager.RenderContext.GameTime = gameTime;
                _loadingAnimation.Update(SceneManager.RenderContext);
                _loadingScreen.Update(SceneManager.RenderContext);
                
                if (!SoundsProvider.IsLoaded)
                {
                    SoundsProvider.LoadStep(Content);
                }
                else if (!FontsProvider.IsLoaded)
                {
                    FontsProvider.LoadStep(Content);
                }
                else if (!SceneManager.IsLoaded)
                {
                    SceneManager.LoadStep(Content);
                }
            }
            else
            {

                // Back is handled only after loading finishes. From the menu, it moves the task to
                // the background instead of closing the activity.
                if ((GamePad.GetState(PlayerIndex.One).Buttons.Back == ButtonState.Pressed))
                {
                    if (SceneManager.ActiveScene.SceneName == "Menu")
                    {
                        Activity.MoveTaskToBack(true);   
                    }
                    else
                    {
                        // Keeps stepping back past scenes whose CanNavigateTo is false. The loop
                        // stops at the first allowed scene or when no earlier scene remains.
                        do
                        {
                            SceneManager.NavigateBack();
                        }
                        while (SceneManager.NewActiveScene != null && !SceneManager.NewActiveScene.CanNavigateTo);
                     }

                    

                }
                SceneManager.Update(gameTime);
            }
            
            base.Update(gameTime);
        }

        /// <summary>
        /// This is called when the game should draw itself.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        protected override void Draw(GameTime gameTime)
        {           

            GraphicsDevice.Clear(Color.Black);
            // The loading screen needs its own Begin/End pair, because SceneManager.Draw is not
            // used until loading is complete.
            if (!IsLoaded)
            {
                SceneManager.RenderContext.GameTime = gameTime;
                SceneManager.RenderContext.SpriteBatch.Begin();

                _loadingScreen.Draw(SceneManager.RenderContext);
                _loadingAnimation.Draw(SceneManager.RenderContext);
                
                SceneManager.RenderContext.SpriteBatch.End();
                
            }
            else
            {
                
                SceneManager.Draw();
            }
            

            base.Draw(gameTime);
        }

        
        
      
    }
}
