/*
 * Turns a sprite into a collidable obstacle with a polygon outline. After the texture loads, its
 * pixels are copied out, and if XML data has been set, the "Points" attribute of its first
 * "Bounding" element is parsed into local vertices. These are scaled by the device scale and
 * mirrored when the sprite is flipped vertically. Bounding shifts the vertices to world space,
 * HitTest compares them with another polygon, and Draw outlines them in red in debug mode.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;
using CysaTix.XNAEngine;
using Microsoft.Xna.Framework.Content;
using System.Xml.Linq;


namespace CysaTix.CrazyOwl.Models.Objects
{
    public class Obstacle : GameSprite
    {

        protected Color[] _pixelData;
        protected XDocument _data;
        protected List<Vector2> _bounding = new List<Vector2>();

        public Obstacle(string asset) : base(asset)
        {
            IsBoundingRequired = true;


        }

        public Color[] PixelData
        {
            get { return _pixelData; }
        }

        public virtual List<Vector2> Bounding
        {
            get
            {

                // A fresh list is built on every call, so the stored local offsets are never
                // changed by callers or by movement.
                List<Vector2> points = new List<Vector2>();
                foreach (var point in _bounding)
                {
                    points.Add(point + WorldPosition);
                }

                return points;
            }
        }


        public override void LoadContent(ContentManager contentManager)
        {
            base.LoadContent(contentManager);

            // The buffer must hold exactly one Color per texel, so its size is the truncated width
            // times height.
            _pixelData = new Color[(int)Width * (int)Height];
            _texture.GetData<Color>(_pixelData);

            if (_data != null)
            {
                CreateBounding();
            }


        }

        public override void Draw(RenderContext renderContext)
        {
            base.Draw(renderContext);

            if (renderContext.IsDebug && CanDraw)
            {
                renderContext.SpriteBatch.DrawPolygon(Bounding, Color.Red);
            }

        }



        private void CreateBounding()
        {
            XElement bounding = _data.Descendants("Bounding").FirstOrDefault();
            XAttribute points = bounding.Attributes("Points").FirstOrDefault();

            if (points != null)
            {
                // "0,0;10,0;10,20" splits into three pairs and passes the check below; fewer than
                // three points cannot form a polygon and are ignored.
                string[] pairs = points.Value.Split(new string[1] { ";" }, StringSplitOptions.RemoveEmptyEntries);
                
                if (pairs.Length > 2)
                {
                    foreach (string pair in pairs)
                    {
                        // A pair without exactly two parts is skipped, while a non-integer part
                        // makes int.Parse throw.
                        string[] coordinates = pair.Split(new string[1] { "," }, StringSplitOptions.RemoveEmptyEntries);
                        if (coordinates.Length == 2)
                        {
                            float y = int.Parse(coordinates[1]);
                            if (Effect == SpriteEffects.FlipVertically)
                            {
                                // With Height 100, y 20 becomes 80.
                                y = Height - y;
                            }
                            int x = int.Parse(coordinates[0]);
                            _bounding.Add(new Vector2(x, y) * SceneManager.RenderContext.DeviceScale);
                        }
                    }
                }
            }

            
        }

        /// <summary>
        /// Checks the other polygon's vertices against this outline, then this outline's vertices
        /// against it, so containment either way counts as a hit.
        /// </summary>
        public bool HitTest(List<Vector2> boundary)
        {
            if (Bounding != null)
            {

                foreach (Vector2 point in boundary)
                {
                    if (Helpers.IsPointInPolygon(Bounding, point)) return true;
                }


                foreach (Vector2 point in Bounding)
                {
                    if (Helpers.IsPointInPolygon(boundary, point)) return true;
                }
            }

            return false;
        }

    }
}
