/*
 * Holds one movie's metadata as parsed from the list response and builds its playable URL from the
 * id.
 */
using ZennoVik;
using UnityEngine;
using UniRx;
using System.Collections.Generic;

namespace Models.Movie
{
	public class Information 	: Base
	{
		public int 				ID 				{ get; set; }

		public string 			title 			{ get; set; }

		public float 			duration 		{ get; set; }

		public Vector2			size			{ get; set; }

		public List<int>		tagIDList		{ get; set; }

		public bool				newly			{ get; set; }

		public bool				isTrialWatchable{ get; set; }


		public string CreateMovieURL()
		{
			var movieFilenameFormat 	= "movies/{0:D10}.mp4";

			// HLS対応（動画配信サーバの差し替え）

			switch( Application.platform )
			{
			case RuntimePlatform.IPhonePlayer:
			case RuntimePlatform.tvOS:
				// iOS and tvOS get an HLS playlist name; for example, id 42 becomes
				// movies/0000000042_.m3u8.
				movieFilenameFormat 	= "movies/{0:D10}_.m3u8";
				break;
			}

			return Base.CreateAssetURL(movieFilenameFormat.Sprintf(this.ID), true);
		}
	}
}
