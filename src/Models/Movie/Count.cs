/*
 * Counts movies per parent category by sending one count request for each of the five parent
 * categories and storing the numbers in countMap. LoadMovieCountAll starts the requests, and each
 * accepted response bumps a reactive counter. When the counter equals the number of parent
 * categories, the BehaviorSubject turns true; isLoadCompleted reads it and
 * OnCompleteLoadMovieCountAsObservable reports it. A generation number drops responses from an
 * earlier call, so a reload does not mix counts.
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
	public class Count 	: Base
	{
		/**
		 * 応答カウンター
		 */
		private ReactiveProperty<int> 				_completeLoadCounter 				= null;
		/// <summary>
		/// Incremented by each LoadMovieCountAll; a response whose captured value is older is
		/// ignored.
		/// </summary>
		private int 								_loadGeneration 					= 0;

		/**
		 * 動画本数カウントマップ
		 */
		private Dictionary<ParentCategoryType,int>	_countMap							= new Dictionary<ParentCategoryType, int>();
		public Dictionary<ParentCategoryType,int> countMap 
																						{ get{ return _countMap; } set{ if( _countMap != value ) _countMap = value; } }

		/**
		 * 完了フラグ
		 */
		public bool 								isLoadCompleted 					{ get{ return _onCompleteLoadMovieCountPublisher.Value; } private set{} }
		/// <summary>
		/// As a BehaviorSubject it replays its latest value, so a subscriber that arrives after
		/// completion still sees true.
		/// </summary>
		private BehaviorSubject<bool> 				_onCompleteLoadMovieCountPublisher 	= new BehaviorSubject<bool>(false);


		/*
		 * 制御
		 */
		public void LoadMovieCountAll()
		{
			// 応答のカウントコールバック

			if( this._completeLoadCounter == null )
			{
				// Created only once. The Where filter passes the value equal to the key count, for
				// example the fifth accepted response of a load.
				this._completeLoadCounter = new ReactiveProperty<int>();

				// 親カテゴリー数の応答カウントが達したら終了フラグを建てる
				this._completeLoadCounter
					.Where( x => x == Base.CATEGORY_TYPE_LIST_MAP.Keys.Count )
					.Subscribe( _ => this._onCompleteLoadMovieCountPublisher.OnNext(true) );
			}

			// The counter is reset before the requests start, so the target (five parent
			// categories) is counted afresh. The flag is cleared until the target is reached again.
			this._loadGeneration++;
			var generation = this._loadGeneration;
			this._onCompleteLoadMovieCountPublisher.OnNext(false);
			this._completeLoadCounter.Value = 0;

			// 各に対して非同期探索

			Base.CATEGORY_TYPE_LIST_MAP.Keys.ToList().ForEach((ParentCategoryType parentCategoryType) => 
			{
				// 探索リクエスト 

				this.LoadMovieCountAsObservable( parentCategoryType ).Subscribe( count =>
				{
					// Example: a reload while the first load is pending makes generation 2, and
					// late replies from generation 1 return here without touching countMap or the
					// counter.
					if( generation != this._loadGeneration ) return;

					// 各動画本数を代入

					this.countMap[parentCategoryType] = count;

					// 応答カウント遷移

					this._completeLoadCounter.Value++;
				});

			});
		}

		public IObservable<int> LoadMovieCountAsObservable(ParentCategoryType parentCategoryType)
		{
			var publisher 	= new Subject<int>();

			var parameter = new Dictionary<string, object>();

			var count = 0;

			Base.CATEGORY_TYPE_LIST_MAP[parentCategoryType].ForEach( type =>
			{
				parameter["tag_id_list[{0}]".Sprintf( count )] = Base.CATEGORY_TYPE_TAG_ID_MAP[type];
				count++;
			});

			var url = Base.CreateAPIURL(API_URL_PATH_MOVIE_COUNT);

			ObservableHTTP.Get(	url,
								parameter,
								null,
								true,
								30.0d,
								3
								)
				.Subscribe( x => 
				{
					var result = this.ParseMovieCountJSON(x);
					publisher.OnNext(result);
				});

			return publisher.AsObservable();
		}

		public IObservable<Unit> OnCompleteLoadMovieCountAsObservable() 
		{
			return	this._onCompleteLoadMovieCountPublisher
						.Where(x => x == true)
						.Take(1)
						.Select(_ => Unit.Default)
						.AsObservable();
		}

		/*
		 * 補助
		 */
		private int ParseMovieCountJSON(string responseText)
		{
			var resultCount = 0;
			var rootDictionary = Json.Deserialize(responseText) as IDictionary;
			if (rootDictionary != null)
			{
				resultCount = (int) (long) rootDictionary["movie_count"];
			}
			return resultCount;
		}
	}
}
