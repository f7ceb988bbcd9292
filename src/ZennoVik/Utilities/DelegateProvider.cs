namespace ZennoVik.Utilities
{
	/**
	 * @brief 処理実行通知
	 */
	public delegate void DoWorkEventHandler(object sender, DoWorkEventArgs e);

	/**
	 * @brief 処理完了通知
	 */
	public delegate void RunWorkerCompletedEventHandler(object sender, RunWorkerCompletedEventArgs e);
}
