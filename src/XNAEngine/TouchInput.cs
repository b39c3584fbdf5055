/*
 * Turns touch or mouse input into enter, leave, click and drag information for a parent
 * GameObject2D, using the parent's HitTest to decide what counts as inside. Update is meant to run
 * once per frame. When the render context reports any touch locations it follows a single touch
 * id. Otherwise it falls back to the mouse's left button. While a press is held, leaving the
 * parent's bounds raises OnLeave if DetectLeaveBorder is set, releasing raises OnClick, and moving
 * more than 5 pixels updates Direction through SetDirection.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework.Input.Touch;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;

namespace CysaTix.XNAEngine
{
    public class TouchInput : IGameObject
    {
        GameObject2D _parent;

        public Vector2 Direction { get; private set; }
        public Vector2 Distance { get; private set; }
        public bool DetectLeaveBorder { get; set; }
        public bool IsLocalContent { get; set; }
        /// <summary>
        /// Events are raised with no arguments and only when handlers are attached.
        /// </summary>
        public event Action OnClick;
        public event Action OnEnter;
        public event Action OnLeave;


        bool _isPressed = false;
        public bool IsPressed
        {
            get { return _isPressed; }
        }
        
        
        public TouchInput(GameObject2D parent)
        {
            _parent = parent;
            DetectLeaveBorder = true;
            
        }


        /// <summary>
        /// Holds the id of the touch being followed. It is set to -1 when that touch ends, and only
        /// the touch branch uses it.
        /// </summary>
        int _touchId;
        Vector2 _initialPoint;
        /// <summary>
        /// Last tracked position of the press, and the end point of each drag measurement.
        /// </summary>
        public Vector2 PressPoint { get; private set; }
        public void Update(RenderContext renderContext)
        {
            // A hidden parent ignores all input, and any press in progress stays flagged until the
            // parent can draw again.
            if (!_parent.CanDraw) return;
            var touchstates = renderContext.TouchPanelState;
            if (touchstates.Count > 0)
            {
                if (!_isPressed)
                {
                    foreach (var touchLocation in touchstates)
                    {
                        // A press begins only from a Pressed or Moved location over the parent,
                        // and the first such location wins.
                        if (touchLocation.State == TouchLocationState.Pressed ||
                            touchLocation.State == TouchLocationState.Moved)
                        {
                            if (_parent.HitTest(touchLocation.Position))
                            {
                                _isPressed = true;
                                _touchId = touchLocation.Id;
                                PressPoint = touchLocation.Position;
                                _initialPoint = touchLocation.Position;
                                if (OnEnter != null)
                                    OnEnter();
                                break;
                            }

                        }
                        
                        
                    }

                }
                else
                {
                    // If the tracked id is gone, FirstOrDefault yields a default TouchLocation
                    // whose State is Invalid, so the press ends through OnLeave.
                    var tLocation = touchstates.FirstOrDefault(tLocation => tLocation.Id == _touchId);
                    // The leave test runs before the release test, so a release outside the parent
                    // raises OnLeave and not OnClick.
                    if (tLocation.State == TouchLocationState.Invalid
                        ||
                        (DetectLeaveBorder && !_parent.HitTest(tLocation.Position))
                            )
                    {
                        _touchId = -1;
                        _isPressed = false;
                        // Direction is cleared when the press ends, but Distance keeps its last
                        // value.
                        Direction = Vector2.Zero;
                        if (OnLeave != null)
                            OnLeave();
                    }
                    else if (tLocation.State == TouchLocationState.Released)
                    {
                        _touchId = -1;
                        _isPressed = false;
                        Direction = Vector2.Zero;

                        if (OnClick != null)
                            OnClick();
                    }
                    else
                    {
                        PressPoint = tLocation.Position;
                        Vector2 dif = PressPoint - _initialPoint;
                        // Movement of up to 5 pixels from the anchor is treated as jitter. For
                        // example, an anchor of (100,100) and a current point of (112,91) give a
                        // difference of (12,-9), length 15, so SetDirection runs.
                        if (dif.Length() > 5f)
                        {
                            SetDirection(dif);
                        }
                    }
                    
                }

            }
            else //"mouse input"
            {
                // The mouse is read only when the touch collection is empty, and a mouse press
                // never sets _touchId.
                if (!_isPressed)
                {
                    MouseState mouseState = Mouse.GetState();

                    if (mouseState.LeftButton == ButtonState.Pressed)
                    {
                        Vector2 mousePoint = new Vector2(mouseState.X, mouseState.Y);
                        if (_parent.HitTest(mousePoint))
                        {
                            _isPressed = true;

                            if (OnEnter != null)
                                OnEnter();

                            PressPoint = mousePoint;
                            _initialPoint = mousePoint;
                        }
                    }

                }
                else
                {
                    MouseState mouseState = Mouse.GetState();
                    Vector2 mousePoint = new Vector2(mouseState.X, mouseState.Y);
                    if (DetectLeaveBorder && !_parent.HitTest(mousePoint))
                    {
                        _isPressed = false;
                        Direction = Vector2.Zero;
                        if (OnLeave != null)
                            OnLeave();
                    }
                    else if (mouseState.LeftButton == ButtonState.Released)
                    {
                        _isPressed = false;
                        Direction = Vector2.Zero;

                        if (OnClick != null)
                            OnClick();
                    }
                    else
                    {
                        PressPoint = mousePoint;
                        Vector2 dif = PressPoint - _initialPoint;
                        if (dif.Length() > 5f)
                        {
                            SetDirection(dif);
                        }
                    }
                }
            }


        }

        /// <summary>
        /// Stores the raw offset in Distance and sets Direction to the offset divided by 15 with
        /// its sign kept, so (12,-9) becomes (0.8,-0.6). It then moves the anchor to PressPoint, so
        /// the next Direction measures only the movement since this call.
        /// </summary>
        void SetDirection(Vector2 distance)
        {
            Distance = distance;
            if (distance.Length() > 5f)
            {
                float x = 0;
                float y = 0;
                float mov = 15f;

                float x_positive = Math.Abs(distance.X) / mov;
                float y_positive = Math.Abs(distance.Y) / mov;

                x = distance.X < 0 ? -x_positive : x_positive;
                y = distance.Y < 0 ? -y_positive : y_positive;

                Direction = new Vector2(x, y);

                _initialPoint = PressPoint;
            }

        }





        #region IGameObject Members

        /// <summary>
        /// The IGameObject lifecycle methods have no work to do here, because all behaviour happens
        /// in Update.
        /// </summary>
        public void Initialize()
        {
            
        }

        public void LoadContent(ContentManager contentManager)
        {
            
        }

        public void Draw(RenderContext renderContext)
        {
            
        }


        public void AddChild(IGameObject gameObject)
        { 
        
        }

        /// <summary>
        /// This flag is only stored, because Update checks the parent's CanDraw rather than this
        /// one.
        /// </summary>
        public bool CanDraw
        {
            get;
            set;
        }

        public string Tag { get; set; }

        public int Z { get; set; }

        #endregion
    }
}
