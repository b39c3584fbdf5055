/*
 * Opens a path from the game activity's packaged assets and parses it into an XDocument, closing
 * the stream afterwards.
 */
using Microsoft.Xna.Framework.Content;
using System.Xml.Linq;
using Microsoft.Xna.Framework;

namespace CysaTix.XNAEngine
{
	public static class XMLLoader
	{
		public static XDocument LoadDocument(string path)
		{
            using (var stream = Game.Activity.Assets.Open(path))
            {
                return XDocument.Load(stream);
            }
		}
	}
}
