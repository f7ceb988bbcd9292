namespace Assemblies.Cake.Mix
{
	/// <summary>
	/// Which of the three saved subject-exclude lists a category uses (the index passed to
	/// GetSubjectExclude).
	/// </summary>
	public static class SubjectCategoryIndex
	{
		public const int Hamburger = 0;
		public const int Wiener = 1;
		public const int Vegetable = 2;
	}
}
