/*
 * Shared base for the movie models. It holds the constant tables that turn character and category
 * enums into server tag ids and display names, groups categories under parent categories, and
 * builds asset and API URLs. Subclasses call CreateAPIURL with one of the path constants to
 * request data, and CreateAssetURL to locate files by movie id. The tag-id maps must stay in step
 * with the CharacterType and CategoryType numeric values, which match them one to one (1 to 11 and
 * 12 to 34). Host choice depends on Debug.isDebugBuild, so the same call reaches different servers
 * in debug and release builds.
 */
using ZennoVik;
using ZennoVik.Settings;
using UnityEngine;
using System.Collections.Generic;

namespace Models.Movie
{
	/// <summary>
	/// Holds only static members, and subclasses such as Information add the per-movie properties.
	/// The key count of CATEGORY_TYPE_LIST_MAP (five) is the number of responses Count waits for
	/// before it reports completion, so adding a parent category adds one request there.
	/// </summary>
	public class Base
	{

		/* 
		 * 定数
		 */
		protected const string API_URL_PATH_MOVIE_LIST 				= "get/movie/list";
		/// <summary>
		/// Relative API paths passed to CreateAPIURL: List uses the list path and Count uses the
		/// count path.
		/// </summary>
		protected const string API_URL_PATH_MOVIE_COUNT 			= "get/movie/count";


		/**
		 * @brief キャラクター種別とタグIDのマップ
		 */
		public static readonly Dictionary<CharacterType, int> 		CHARACTER_TYPE_TAG_ID_MAP 		= new Dictionary<CharacterType, int> () {
			{ CharacterType.HelloKitty,							1 },
			{ CharacterType.MyMelody,							2 },
			{ CharacterType.LittleTwinStars,					3 },
			{ CharacterType.Cinnamon,							4 },
			{ CharacterType.Kuromi,								5 },
			{ CharacterType.PomPomPurin,						6 },
			{ CharacterType.Charmmy,							7 },
			{ CharacterType.SugerBunnies,						8 },
			{ CharacterType.Keroppi,							9 },
			{ CharacterType.BadTZMaru,							10 },
			{ CharacterType.Others,								11 }
		};

		/**
		 * @brief カテゴリー種別とタグIDのマップ
		 */
		public static readonly Dictionary<CategoryType, int> 		CATEGORY_TYPE_TAG_ID_MAP		= new Dictionary<CategoryType, int> () {
			{ CategoryType.DurationLT5,							12 },
			{ CategoryType.DurationLT10,						13 },
			{ CategoryType.DurationLT15,						14 },
			{ CategoryType.DurationLT30,						15 },
			{ CategoryType.DurationGTE30,						16 },
			{ CategoryType.TrainingToothBrushing,				17 },
			{ CategoryType.TrainingToilet,						18 },
			{ CategoryType.TrainingTurn,						19 },
			{ CategoryType.TrainingHelp,						20 },
			{ CategoryType.TrainingCooking,						21 },
			{ CategoryType.TrainingChangeClothes,				22 },
			{ CategoryType.TrainingGreeting,					23 },
			{ CategoryType.TrainingMeal,						24 },
			{ CategoryType.TrainingTraficReguration,			25 },
			{ CategoryType.TrainingClearUp,						26 },
			{ CategoryType.TrainingOther,						27 },
			{ CategoryType.StudyHiragana,						28 },
			{ CategoryType.StudyNumberShape,					29 },
			{ CategoryType.StudyEnglish,						30 },
			{ CategoryType.StoryMasterpieces,					31 },
			{ CategoryType.StorySongDance,						32 },
			{ CategoryType.StoryOriginalAnime,					33 },
			{ CategoryType.OtherLiveShow,						34 }
		};

		/**
		 * カテゴリー種別と表示名のマップ
		 */
		public static readonly Dictionary<CategoryType, string> 	CATEGORY_NAME_MAP				= new Dictionary<CategoryType, string> () {
			{ CategoryType.DurationLT5,							"再生時間 > 5分未満" },
			{ CategoryType.DurationLT10,						"再生時間 > 10分未満" },
			{ CategoryType.DurationLT15,						"再生時間 > 15分未満" },
			{ CategoryType.DurationLT30,						"再生時間 > 30分未満" },
			{ CategoryType.DurationGTE30,						"再生時間 > 30分以上" },
			{ CategoryType.TrainingToothBrushing,				"しつけ/トレーニング > はみがき" },
			{ CategoryType.TrainingToilet,						"しつけ/トレーニング > トイレ" },
			{ CategoryType.TrainingTurn,						"しつけ/トレーニング > じゅんばん" },
			{ CategoryType.TrainingHelp,						"しつけ/トレーニング > おてつだい" },
			{ CategoryType.TrainingCooking,						"しつけ/トレーニング > クッキング" },
			{ CategoryType.TrainingChangeClothes,				"しつけ/トレーニング > きがえ" },
			{ CategoryType.TrainingGreeting,					"しつけ/トレーニング > あいさつ" },
			{ CategoryType.TrainingMeal,						"しつけ/トレーニング > しょくじ" },
			{ CategoryType.TrainingTraficReguration,			"しつけ/トレーニング > 交通安全 " },
			{ CategoryType.TrainingClearUp,						"しつけ/トレーニング > おかたづけ" },
			{ CategoryType.TrainingOther,						"しつけ/トレーニング > その他" },
			{ CategoryType.StudyHiragana,						"幼児からのお勉強 > ひらがな" },
			{ CategoryType.StudyNumberShape,					"幼児からのお勉強 > かず・かたち" },
			{ CategoryType.StudyEnglish,						"幼児からのお勉強 > 英語" },
			{ CategoryType.StoryMasterpieces,					"おはなし/うた・おどり > 世界名作劇場" },
			{ CategoryType.StorySongDance,						"おはなし/うた・おどり > うた・おどり" },
			{ CategoryType.StoryOriginalAnime,					"おはなし/うた・おどり > オリジナルアニメ" },
			{ CategoryType.OtherLiveShow,						"ライブショー/その他 > ワンダーパーク" }
		};

		/// <summary>
		/// 親カテゴリー種別とカテゴリー種別リストのマップ
		/// </summary>
		public static readonly Dictionary<ParentCategoryType, List<CategoryType>> 
															CATEGORY_TYPE_LIST_MAP 			= new Dictionary<ParentCategoryType, List<CategoryType>>() {
			{ 
				ParentCategoryType.Story, new List<CategoryType>() {
					CategoryType.StoryMasterpieces,
					CategoryType.StorySongDance,
					CategoryType.StoryOriginalAnime
				}
			},
			{ 
				ParentCategoryType.Training, new List<CategoryType>() {
					CategoryType.TrainingToothBrushing,
					CategoryType.TrainingToilet,
					CategoryType.TrainingTurn,
					CategoryType.TrainingHelp,
					CategoryType.TrainingCooking,
					CategoryType.TrainingChangeClothes,
					CategoryType.TrainingGreeting,
					CategoryType.TrainingMeal,
					CategoryType.TrainingTraficReguration,
					CategoryType.TrainingClearUp,
					CategoryType.TrainingOther
				}
			},
			{ 
				ParentCategoryType.Study, new List<CategoryType>() {
					CategoryType.StudyHiragana,
					CategoryType.StudyNumberShape,
					CategoryType.StudyEnglish
				}
			},
			{ 
				ParentCategoryType.Other, new List<CategoryType>() {
					CategoryType.OtherLiveShow
				}
			},
			{ 
				ParentCategoryType.Duration, new List<CategoryType>() {
					CategoryType.DurationLT5,
					CategoryType.DurationLT10,
					CategoryType.DurationLT15,
					CategoryType.DurationLT30,
					CategoryType.DurationGTE30
				}
			}
		};

		/**
		 * @brief アセットURLのプロトコル
		 */
		private static readonly string									ASSET_URL_PROTOCOL				= "http";

		/**
		 * @brief アセットURLのホスト名
		 */
		private static readonly Dictionary<bool, string>				ASSET_URL_HOSTNAME				= new Dictionary<bool, string>() {
			{ true,	"assets.example" },
			{ false,	"assets-dev.example" }
		};

		/**
		 * @brief API URLのプロトコル
		 */
		private static readonly string									API_URL_PROTOCOL				= "http";

		/**
		 * @brief API URLのホスト名
		 */
		private static readonly Dictionary<bool, string>				API_URL_HOSTNAME				= new Dictionary<bool, string>() {
			{ true, "api.example" },
			{ false, "api-stage.example" }
		};

		/**
		 * @brief アセットのURLを生成する（フラグを立てると常に本番サーバから取得する）
		 */
		protected static string CreateAssetURL(string path, bool forceProduction = false)
		{
			return 		"{0}://{1}/{2:D4}/{3}".Sprintf(ASSET_URL_PROTOCOL,
															ASSET_URL_HOSTNAME[ Debug.isDebugBuild == false || forceProduction == true ],
															SettingAbstract<ZennoVikSetting>.instance.ksApplicationId,
															path);
		}

		/**
		 * @brief APIのURLを生成する
		 */
		protected static string CreateAPIURL(string path)
		{
			return 		"{0}://{1}/ja_JP/SampleApp/{3}".Sprintf(API_URL_PROTOCOL,
															API_URL_HOSTNAME[ Debug.isDebugBuild == false ],
															SettingAbstract<ZennoVikSetting>.instance.ksApplicationId,
															path);
		}
	}
}
