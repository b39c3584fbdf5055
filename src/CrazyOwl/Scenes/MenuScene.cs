/*
 * Runs the main menu. After the base scene is initialized, each loaded button is wired by its
 * Action to start the level, rate, show more apps or share the best score, and the best-score
 * label is found by tag. Activated refreshes that label with the stored best every time the menu
 * is shown.
 */
using System.Linq;
using CysaTix.XNAEngine;
using CysaTix.XNAEngine.Sounds;

namespace CysaTix.CrazyOwl.Scenes
{
    public class MenuScene : BaseScene
    {
        private GameToggleButton _musicSwitch;
        private TextPrinter _bestText;
        public MenuScene(string sceneName)
            : base(sceneName)
        {
        }

        public override void Initialize()
        {
            base.Initialize();
            foreach (var button in Buttons)
                switch (button.Action)
                {
                    case "Start":
                        // Switches with a fade to the scene named GameLevel; SceneLoader registers
                        // scenes under their Name attribute.
                        button.OnClick +=()=> SceneManager.SetActiveScene("GameLevel", SceneTranslationModes.FadeOut);
                        break;
                    case "Rate":
                        button.OnClick += ()=> NavTasks.RateThisApp();
                        break;

                    case "More":
                        button.OnClick +=()=> NavTasks.ShowMyApps("CysaTix");
                        break;
                    case "Share":
                        button.OnClick += () => NavTasks.ShareStatus(string.Format("My best score in Crazy Owl game is {0} http://crazyowl.example #crazyowl", Settings.Best));
                        break;
                }
            
            _bestText = Texts.FirstOrDefault(f => f.Tag == "BestLabel");
        }

        public override void Activated()
        {
            base.Activated();
            _bestText.Text = "Best Score: "+Settings.Best;
        }
    }
}
