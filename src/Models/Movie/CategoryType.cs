/*
 * Defines the parent and child movie category enums used as keys for Base's tag, name and grouping
 * maps.
 */
using ZennoVik;

namespace Models.Movie
{
	/**
	 * @brief 親カテゴリー種別
	 */
	public enum ParentCategoryType
	{
		Duration 	= 1,
		Training 	= 2,
		Study 		= 3,
		Story 		= 4,
		Other 		= 5
	}

	/**
	 * @brief カテゴリー種別
	 */
	public enum CategoryType
	{
		/// <summary>
		/// Implicit numbering runs from 12 to 34 and equals the tag ids in Base's map; NewArrival
		/// (99) has no map entry.
		/// </summary>
		DurationLT5 			= 12	,	
		DurationLT10			,
		DurationLT15			,
		DurationLT30			,
		DurationGTE30			,

		TrainingToothBrushing	,
		TrainingToilet			,
		TrainingTurn			,
		TrainingHelp			,
		TrainingCooking			,
		TrainingChangeClothes	,
		TrainingGreeting		,
		TrainingMeal			,
		TrainingTraficReguration,
		TrainingClearUp			,
		TrainingOther			,

		StudyHiragana			,
		StudyNumberShape		,
		StudyEnglish			,

		StoryMasterpieces		,
		StorySongDance			,
		StoryOriginalAnime		,

		OtherLiveShow			,

		NewArrival				= 99
	}
}
