using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace CysaTix.XNAEngine
{
    /// <summary>
    ///Interface for game obejct
    ///It has two main functions draw and update
    /// </summary>
    public interface IGameObject
    {
        /// <summary>
        /// Method which do all drwaing
        /// </summary>
        /// <param name="renderContext"> Area game manager can display.  
        /// Kind of camera. Conatins renderers to  
        /// spritebatch</param>
        void Draw(RenderContext renderContext);
        ///<summary>
        /// method for intializing the object
        /// </summary>
        void Initialize();
        /// <summary>
        /// method for loading the contect
        /// </summary>
        /// <param name="contentManager"></param>
        void LoadContent(ContentManager contentManager);
        /// <summary>
        /// method which do all updating
        /// </summary>
        /// <param name="renderContext"></param>
        void Update(RenderContext renderContext);

        /// <summary>
        /// Allows to add children.
        /// </summary>
        /// <param name="child"></param>
        void AddChild(IGameObject child);

        /// <summary>
        /// Allows to control whether object can be drawn or not.
        /// </summary>
        bool CanDraw
        {
            // Whether the object is drawn.
            get;
            set;
        }
        
        /// <summary>
        /// Allows to tag objects.
        /// </summary>
        string Tag
        {
            // Free-form label for picking out objects.
            get;
            set;
        }
        
        /// <summary>
        /// Z order.
        /// </summary>
        int Z
        {
            // Drawing order; how it is compared is up to the code that sorts objects.
            get;
            set;
        }
    }
}
