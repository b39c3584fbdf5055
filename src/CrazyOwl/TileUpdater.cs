/*
 * Provides a static UpdateTile entry point that returns without any effect.
 */
namespace CysaTix.CrazyOwl 
{
	public static class TileUpdater 
	{
		public static void UpdateTile (string title, string textLocal)
		{
		}
	}
}
