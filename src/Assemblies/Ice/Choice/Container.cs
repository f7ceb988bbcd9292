/*
 * Runs the cup-choice screen: Perform shows a background, six tappable cups and a voice prompt,
 * and SelectCup, called by a tapped Item, stores the cup number in the Ice model and then switches
 * to the Decoration container. Items reach SelectCup through the static instance that Awake sets.
 */
using UnityEngine;
using ZennoVik;
using ZennoVik.Libraries;
using Models.Ice;

namespace Assemblies.Ice.Choice
{
    public class Container : ZennoVik.Assemblies.Core.Container
    {
        static Container _instance;
        public static Container instance {
            get { return _instance; }
        }

        public Container()
        {
        }

        public override void Awake()
        {
            _instance = this;
        }

        public override void Prepare()
        {
            base.Prepare();
            AddPrepareAudioItem("Ice/Choice/Voice_DecideBase");
            AddPrepareAudioItem("Ice/Choice/Voice_SelectBase");
            AddPrepareSpriteSheet("Ice/Choice/Parts01");
            AddPrepareSpriteSheet("Common/Praise/Parts01");
            AddPrepareRawImage("Ice/Choice/Background");
            AddPrepareRawImage("Ice/Choice/Overlay");

            onPrepareDelegateList.Add(() => {
                return true;
            });
        }

        public override System.Collections.IEnumerator Perform()
        {
            yield return StartCoroutine(base.Perform());

            // キー入力のイベントを登録.
            Root.instance.keyEventManager.RegisterKeyUpEventHandler(this, KeyCode.Escape, Root.instance.ConfirmBackToHome);

            Instantiate<Choice.Background>();

            // Cup.
            for (int i = 0; i < 6; ++i) {
                var item = Instantiate<Choice.Item>();
                item.index = i + 1;
                // Lays the cups out three per row. i%3 picks the column and i/3 picks the row, so
                // i=0 lands at (-700, 300), i=2 at (700, 300) and i=5 at (700, -300).
                item.position = new Vector2((-700 + 700*(i%3)), ( 300 - 600*(i/3)));
            }

            SingletonMonoBehaviour<ResourceLoader>.instance.PlayVoice("Ice/Choice/Voice_SelectBase");
        }

        public void SelectCup(int index)
        {
            // カップ番号のセット.
            Models.Ice.Ice.instance.cupIndex = index;

            // The overlay is created before the sequence starts, so the other cups cannot be
            // tapped while the sequence plays.
            Instantiate<Choice.Overlay>();

            {
                // 隠されている絵柄を見つけた場合に褒める.
                var sequenceContainer = sequence.Init("SelectCup");
                // The name uses the same pattern as Item's imageName, so this checks the chosen
                // cup's image against the model's list. On a match the badge appears and 1 s
                // passes; otherwise the wait is 2 s.
                if (Models.Ice.Ice.instance.subjectSelectedList.Contains("icon_cup_{0:D2}".Sprintf(index))) {
                    sequenceContainer.Add(() => {
                        Instantiate<Common.Praise.PraiseBadge>();
                    }).Wait(1.0f);
                }
                else {
                    sequenceContainer.Wait(2.0f);
                }

                // The switch to the Decoration container comes only after the decide voice has
                // finished playing.
                sequenceContainer.PlayVoice("Ice/Choice/Voice_DecideBase").WaitForFinishPlayVoice().Add(() => {
                    Root.instance.ToggleContainer<Assemblies.Ice.Decoration.Container, Choice.Container>(null, true, true);
                }).Run();
            }
        }


    }
}
