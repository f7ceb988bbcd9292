/*
 * Loads a movie list from the API and keeps it as Information objects for filtering by tag.
 * LoadMovieList builds query parameters (type, order type and indexed tag ids) and sends the
 * request. It then parses the JSON into informationList and sets the completion flag that
 * isLoadCompleted and OnCompleteLoadMovieListAsObservable read. The flag is only ever set to true
 * in this class, so after the first completed load, later subscribers get the completion signal at
 * once.
 */
using ZennoVik;
using MiniJSON;
using UnityEngine;
using UniRx;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Models.Movie
{
	public class List 	: Base
	{
		public enum Type
		{
			Normal 	= 1,
			Free 	= 2
		}

		public enum OrderType
		{
			Paid 	= 1,
			Free 	= 2,
			Parent 	= 3,
			NoFilter = 0,
			New 	= 4,
			Sample 	= 5
		}

		private BehaviorSubject<bool>	_onCompleteLoadMovieListPublisher 	= new BehaviorSubject<bool>(false);

		private List<Information> _informationList = new List<Information>();
		public List<Information> informationList { get{ return _informationList; } set{ if( value != _informationList ) _informationList = value; } }

		public bool isLoadCompleted { get{ return _onCompleteLoadMovieListPublisher.Value; } private set{} }

		/*
			orderType:

			1 支払済（視聴的多い順）
			2 無料（視聴数多い順）
			3 親権者チェック（視聴数多い順）
		*/
		public void LoadMovieList(Type type, OrderType orderType = OrderType.Free, params int[] tagIDs)
		{
			// 検索条件

			var parameter = new Dictionary<string, object>();

			parameter["type"] 			= (int) type;

			parameter["order_type"] 	= (int) orderType;

			// A params array is empty when no ids are given; null arrives only if a caller passes
			// null explicitly. The ids become tag_id_list[0], tag_id_list[1] and so on, in order.
			if( tagIDs != null )
			{
				var count = 0;

				foreach( var tagID in tagIDs )
				{
					parameter["tag_id_list[{0}]".Sprintf( count )] 	= tagID;

					count++;
				}
			}

			// リクエスト

			var url = Base.CreateAPIURL(API_URL_PATH_MOVIE_LIST);

			ObservableHTTP.Get(	url,
								parameter,
								null,
								true,
								30.0d,
								3
			           			)
				.Subscribe( x => 
				{
					// 応答解析

					this.ParseMovieListJSON(x);

					// 応答フラグ解放

					this._onCompleteLoadMovieListPublisher.OnNext(true);
				});
		}

		public void LoadMovieListByCharacter(CharacterType characterType, OrderType orderType = OrderType.Free)
		{
			// The character must have a tag id; CharacterType.Nothing is not in the map, so the
			// indexer would throw KeyNotFoundException.
			this.LoadMovieList(Type.Normal, orderType, Base.CHARACTER_TYPE_TAG_ID_MAP[characterType]);
		}

		public IObservable<Unit> OnCompleteLoadMovieListAsObservable()
		{
			return	this._onCompleteLoadMovieListPublisher
						.Where(x => x == true)
						.Take(1)
						.Select(_ => Unit.Default)
						.AsObservable();
		}

		/*
		 * 補助
		 */
		private void ParseMovieListJSON(string responseText)
		{
			var rootDictionary = Json.Deserialize(responseText) as IDictionary;

			if (rootDictionary != null)
			{
				var thumbnailListDictionary = rootDictionary["movie_list"] as IList;

				if (thumbnailListDictionary != null)
				{
					foreach (var thumbnailDictionary in thumbnailListDictionary)
					{
						// MiniJSON returns integer fields as long, hence the (long) casts;
						// duration goes through ToString so that either an integer or a floating
						// value parses.
						var sizeJSON = (IDictionary) (thumbnailDictionary as IDictionary)["size"];

						var tagIDArray = new List<int>();

						foreach (long tagID in (thumbnailDictionary as IDictionary)["tag_id_list"] as IList)
						{
							tagIDArray.Add((int) tagID);
						}

						var information = new Information()
						{
							ID 					= (int) (long) (thumbnailDictionary as IDictionary)["id"],
							title  				= (thumbnailDictionary as IDictionary)["title"] as string,
							duration  			= float.Parse( (thumbnailDictionary as IDictionary)["duration"].ToString() ),
							size 				= new Vector2( (long) sizeJSON["width"], (long) sizeJSON["height"] ),
							tagIDList 			= tagIDArray,
							newly  				= (bool) (thumbnailDictionary as IDictionary)["is_newly"]
						};

						// Newly flagged movies go to the front, so new movies A then B end up as
						// B, A, then the rest in response order. Entries are added to the existing
						// list, which is not cleared here.
						if( information.newly == false )
						{
							this._informationList.Add( information );
						}
						else
						{
							this._informationList.Insert( 0, information );
						}
					}
				}
			}
		}

		/*
		 * フィルタ
		 */
		public List<Information> Filter(CategoryType categoryType)
		{
			return this.Filter( Base.CATEGORY_TYPE_TAG_ID_MAP[categoryType] );
		}

		public List<Information> Filter(int tagID)
		{
			return this.informationList.FindAll( information => information.tagIDList.Any( entry => entry == tagID ) );
		}
	}
}
