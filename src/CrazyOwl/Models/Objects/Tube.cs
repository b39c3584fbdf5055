/*
 * Loads one numbered obstacle texture and its XML data, padded to two digits, so index 3 gives
 * "Textures/Tubes/03" and "Data/Obstacles/03.xml"; reflected tubes are drawn flipped vertically,
 * and Bird sets IsHit when the tube scores.
 */
using CysaTix.XNAEngine;
using Microsoft.Xna.Framework.Graphics;

namespace CysaTix.CrazyOwl.Models.Objects
{
    /// <summary>
    /// Препятствия по которым должна пролететь и не столкнутся Сова
    /// </summary>
    public class Tube : Obstacle
    {
        public const int EmptySpace = 500;

        public Tube(int index, bool isReflected)
            : base("Textures/Tubes/" + index.ToString("00"))
        {
            IsReflected = isReflected;
            if (isReflected)
                Effect = SpriteEffects.FlipVertically;
            _data = XMLLoader.LoadDocument(string.Format("Data/Obstacles/{0}.xml", index.ToString("00")));
        }

        public bool IsReflected { get; protected set; }

        public bool IsHit { get; set; }
    }
}
