/*
 * Extends Information with display helpers: duration text, poster and preview URLs, and a size
 * that fits the movie inside a reference box.
 */
using ZennoVik;
using UnityEngine;

namespace Models.Movie
{
	public class Preview 	: Information
	{
		public Preview () : base()
		{}

		// 尺

		public string CreateDurationText()
		{
			// For example, 125.7 seconds gives 2 minutes and 5 seconds, written 2' 5; seconds are
			// truncated and not zero-padded.
			return "{0}' {1}".Sprintf((int) (this.duration / 60.0f), (int) (this.duration % 60.0f));
		}

		// ポスター

		public string CreatePosterImageName()
		{
			return "Movie/Posters/0000000001";
		}

		public string CreatePosterURL()
		{
			return Base.CreateAssetURL("posters/{0:D10}.png".Sprintf(this.ID));
		}

		// 映像

		public string CreatePreviewMovieURL()
		{
			return Base.CreateAssetURL("previews/{0:D10}.mp4".Sprintf(this.ID));
		}

		/*
		 * スケール
		 */

		public Vector2 CalculateScaledMovieSize(Vector2 referenceSize)
		{
			var scaledSize = Vector2.zero;

			var referenceRate = referenceSize.x / referenceSize.y;

			var currentRate = this.size.x / this.size.y;

			// A reference wider than the movie means height limits the fit: a 640x480 movie in
			// 1920x1080 scales to 1440x1080.
			if( referenceRate > currentRate )
			{
				scaledSize.x = this.size.x * (referenceSize.y / this.size.y);

				scaledSize.y = referenceSize.y;
			}
			else
			{
				scaledSize.x = referenceSize.x;

				scaledSize.y = this.size.y * (referenceSize.x / this.size.x);
			}

			return scaledSize;
		}

	}
}
