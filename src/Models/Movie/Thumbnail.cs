/*
 * Maps a movie id to its thumbnail sprite sheet name and image name.
 */
using ZennoVik;

namespace Models.Movie
{
	public class Thumbnail 	: Information
	{
		private const int THUMBNAIL_COUNT_PER_SPRITE_SHEET = 60;

		// スプライトシート名（サムネイルIDから算出）

		public string DeterminateThumbnailSpriteSheetName()
		{
			// Sixty ids per sheet: ids 1 to 60 give Thumbnail01, and id 61 gives Thumbnail02.
			return "Movie/Thumbnail{0:D2}".Sprintf( (this.ID - 1) / THUMBNAIL_COUNT_PER_SPRITE_SHEET + 1 );
		}

		// ファイル名（サムネイルID（≒動画ID）で識別）

		public string DeterminateThumbnailImageName()
		{
			return "{0:D10}".Sprintf(this.ID);
		}
	}
}
