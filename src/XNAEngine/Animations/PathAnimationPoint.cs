/*
 * Builds one waypoint of a path animation, either from attributes of an XML element or directly
 * from values, holding position, scale, rotation, speed and a sprite flip effect.
 */
using System;
using Microsoft.Xna.Framework;
using System.Xml.Linq;
using Microsoft.Xna.Framework.Graphics;
using System.Globalization;

namespace CysaTix.XNAEngine.Animations
{
    public class PathAnimationPoint
    {
        public Vector2 Position { get; set; }
        public Vector2 Scale { get; set; }
        public float Rotation { get; set; }
        public float Speed { get; set; }
        public SpriteEffects Effect { get; set; }

        public PathAnimationPoint(XElement xmldata)
        {
                        
            // X and Y go through int.Parse with the current culture, so a fractional value such as
            // "10.5" throws FormatException instead of being rounded.
            Position = new Vector2(int.Parse(xmldata.Attribute("X").Value), int.Parse(xmldata.Attribute("Y").Value));
            
            // The float attributes are parsed with the invariant culture, so "1.5" reads the same
            // on any system locale.
            Scale = new Vector2(
                float.Parse(xmldata.Attribute("ScaleX").Value, CultureInfo.InvariantCulture),
                float.Parse(xmldata.Attribute("ScaleY").Value, CultureInfo.InvariantCulture));
            Rotation = float.Parse(xmldata.Attribute("Rotation").Value, CultureInfo.InvariantCulture);
            Speed = float.Parse(xmldata.Attribute("Speed").Value, CultureInfo.InvariantCulture);
            // A missing Effect attribute makes Attribute return null, so reading Value throws
            // here.
            string effect = xmldata.Attribute("Effect").Value;
            switch (effect)
            { 
                case "FlipHorizontally":
                    Effect = SpriteEffects.FlipHorizontally;
                    break;
                case "FlipVertically":
                    Effect = SpriteEffects.FlipVertically;
                    break;
                // Any other text, including "None" or different casing, falls back to no flip.
                default:
                    Effect = SpriteEffects.None;
                    break;

            }
        }
        /// <summary>
        /// Effect is not set here and keeps its default, SpriteEffects.None.
        /// </summary>
        public PathAnimationPoint(Vector2 position, Vector2 scale, float rotation, float speed)
        {
            Position = position;
            Scale = scale;
            Rotation = rotation;
            Speed = speed;
        
        }

    }
}
