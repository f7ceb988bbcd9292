namespace Models.Movie
{
	/**
	 * @brief キャラクター種別
	 */
	public enum CharacterType
	{
		Nothing				= 0,	// no character chosen (the default)
		/// <summary>
		/// Values 1–11 match the tag IDs in CHARACTER_TYPE_TAG_ID_MAP.
		/// </summary>
		HelloKitty			= 1,
		MyMelody			,
		LittleTwinStars		,
		Cinnamon			,
		Kuromi				,
		PomPomPurin			,
		Charmmy				,
		SugerBunnies		,
		Keroppi				,
		BadTZMaru			,
		Others
	}
}
