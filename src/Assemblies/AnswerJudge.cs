/*
 * Shows the correct or incorrect mark for one answer once a caller sets state. A correct result
 * first plays a reveal sound and waits for it; both results then play an OK or NG sound, show
 * frames 01 to 04 at 0.1 second steps, and wait for that sound to end.
 */
using UnityEngine;
using ZennoVik;
using ZennoVik.Utilities;
using ZennoVik.Libraries;
using ZennoVik.Assemblies.Core;
using Models.Common;

namespace Assemblies
{
	namespace Cookie 
	{
		namespace Decoration
		{
			public class AnswerJudge : ZennoVik.Assemblies.Core.Image, ZennoVik.Assemblies.Core.IAssemblySprite
			{
				#region Fields
				const string se_show_correct = "Common/CorrectCheck/SE_ShowCorrectItem";
				const string se_ok 	      = "Common/SE_OK";
				const string se_ng 	      = "Common/SE_NG";

				public enum State
				{
					Correct,
					Incorrect,
					Unknown
				}
				/// <summary>
				/// Unknown is the unassigned marker that the prepare check rejects;
				/// AnswerBoard.ShowJudge sets the real state right after Instantiate.
				/// </summary>
				public State state = State.Unknown;

				/// <summary>
				/// Frame number on screen; it starts at 1 and reaches 4 after the three increments
				/// in Perform.
				/// </summary>
				int processIndex = 1;
				const float interval = 0.1f;
				#endregion

				#region Methods
				public AnswerJudge()
				{
				}

				override public void Prepare()
				{
					base.Prepare();

					onPrepareDelegateList.Add(delegate()
					{
						if(state == State.Unknown)
							return false;

						return true;
					});
				}

				override public System.Collections.IEnumerator Perform()
				{
					yield return StartCoroutine(base.Perform());

					sequence.InitOrLoad("Init")
						.Add(delegate()
						{
							if(state == State.Correct)
							{
								ResourceLoader.instance.PlaySE(se_show_correct);
							}
						})
						.Wait(0.1f)
						.WaitForFinishPlaySE()
						.Add(delegate()
						{
							if(state == State.Correct)
							{
								ResourceLoader.instance.PlaySE(se_ok);
							}
							else
							{
								ResourceLoader.instance.PlaySE(se_ng);
							}
							// The lowercased enum name gives the prefix, so Incorrect with
							// processIndex 1 gives "answer_incorrect_01".
							imageName = "answer_{0}_{1:D2}".Sprintf(state.ToString().ToLower(), processIndex);

						})
						.Wait(interval)
						.Add(delegate()
						{
							processIndex ++; 
							imageName =  "answer_{0}_{1:D2}".Sprintf(state.ToString().ToLower(), processIndex);
						})
						.Wait(interval)
						.Add(delegate()
						{
							processIndex ++; 
							imageName =  "answer_{0}_{1:D2}".Sprintf(state.ToString().ToLower(), processIndex);
						})
						.Wait(interval)
						.Add(delegate()
						{
							processIndex ++; 
							imageName =  "answer_{0}_{1:D2}".Sprintf(state.ToString().ToLower(), processIndex);
						})
						.WaitForFinishPlaySE()
						.Run();
				}
				#endregion
			}
		}
	}
}
