/*
 * Lists four swipe directions between screen edges, numbered 1 to 4.
 */
namespace ZennoVik
{
	/**
	 * @brief スワイプ
	 */
	public enum FlickAxis
	{
		LeftToRight		= 1,
		RightToLeft		= 2,
		TopToBottom		= 3,
		BottomToTop		= 4
	}

}
