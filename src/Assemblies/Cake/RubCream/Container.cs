/*
 * Runs the cream-spreading stage. Perform builds the scene pieces, keeps references to those it
 * drives and maps Escape to Root.instance.ConfirmBackToHome. A CreamIcon press sets
 * selectedCreamIcon, and ending its drag calls ConfirmCream, which saves the colour to the cake
 * model, tints the cream and shows ButtonNext. The button calls PhaseToRub. The public pointer
 * handlers then add up drag distance and advance the cream image every 500 pixels. On the fourth
 * step PhaseToFinish plays the success effects and swaps in the decoration container.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using ZennoVik.Assemblies.Core;
using ZennoVik.UI.Dialog;
using ZennoVik.Libraries;
using ZennoVik.Tweens;
using ZennoVik.Utilities;
using ResourceLoader = ZennoVik.Libraries.ResourceLoader;

namespace Assemblies.Cake.RubCream 
{
    public class Container : ZennoVik.Assemblies.Core.Container 
    {
        Sponge sponge;
        IconArea iconArea;
        public ButtonNext buttonNext;
        public Cream cream;
        public CreamIcon selectedCreamIcon;
        Finger finger;
        Knife knife;
        ParticleStarYellow particleStarYellow;
        /// <summary>
        /// Drag state: beforePos is the last screen position, moveDistance the distance since the
        /// last cream step, rubCount the number of steps done (0 to 4), and isRub whether a press
        /// is in progress.
        /// </summary>
        Vector2 beforePos;
        float moveDistance;
        int rubCount;
        bool isRub;

        private static Container _instance; 

        public static Container instance { get { return _instance; } }

        private static OnPrepareDelegate onPrepare = delegate { return true; };

        public override void Awake()
        {
            // Publishes the static instance that CreamIcon and ButtonNext use to call back into
            // this container.
            _instance = this;
        }

        public override void Prepare()
        {
            base.Prepare();
            
            AddPrepareAudioItem("Cake/RubCream/Voice_SelectCream");
            AddPrepareAudioItem("Cake/RubCream/Voice_ConfirmCream");
            AddPrepareAudioItem("Cake/RubCream/Voice_Complete");
            AddPrepareSpriteSheet("Cake/Choice/Parts01");
            AddPrepareSpriteSheet("Cake/RubCream/Parts01");
            AddPrepareSpriteSheet("Cake/RubCream/Parts02");
            AddPrepareRawImage("Cake/Choice/background");
            AddPrepareRawImage("Cake/Choice/turn_table");
            onPrepareDelegateList.Add(onPrepare);
        }

        public override System.Collections.IEnumerator Perform()
        {
            yield return StartCoroutine(base.Perform());
            // Registered with this container as owner, so Escape opens the back-to-home dialog
            // during this stage.
            Root.instance.keyEventManager.RegisterKeyUpEventHandler(this, KeyCode.Escape, Root.instance.ConfirmBackToHome);
            
            ResourceLoader.instance.PlayVoice("Cake/RubCream/Voice_SelectCream");

            // 背景
            Instantiate<Background>();

            // ターンテーブル
            Instantiate<TurnTable>();

            // スポンジ
            sponge = Instantiate<Sponge>();

            // クリーム
            cream = Instantiate<Cream>();

            // アイコンエリア
            iconArea = Instantiate<IconArea>();
            iconArea.Initialize();

            // next
            buttonNext = Instantiate<ButtonNext>();

            // ナイフ
            finger = Instantiate<Finger>();
            // The finger hint loops from the start; it is hidden while the user drags and shown
            // again on release.
            finger.MotionSlashLoop();
            knife = Instantiate<Knife>();

            // スター
            particleStarYellow = Instantiate<ParticleStarYellow>();
        }

        //クリームを選択
        public void ConfirmCream()
        {
            // Needs an icon held from its pointer down and a sponge whose isActive is true;
            // otherwise the drop does nothing.
            if(selectedCreamIcon != null && sponge.isActive) 
            {
                ResourceLoader.instance.PlaySE("Cake/RubCream/SE_Put");
                ResourceLoader.instance.PlayVoice("Cake/RubCream/Voice_ConfirmCream");

                // The model colour must be set before cream.SetColor, which reads it from the
                // model. instance is this same object, so this reads this object's own
                // selectedCreamIcon.
                Models.Cake.Cake.instance.cream = instance.selectedCreamIcon.creamColor;
                cream.SetColor();
                buttonNext.Show();
            }
        }

        public void PhaseToRub()
        {
            sequence
                .Init("PhaseToRub", false)
                .Add(() => {
                    // Switches sponge, icons and cream together; the finger hint appears 0.5 s
                    // later.
                    sponge.ChangeRubMode();
                    iconArea.Hide();
                    cream.ChangeState();
                })
                .Wait(0.5f)
                .Add(() => {
                    finger.Show();
                })
                .Run();
        }

        void PhaseToFinish()
        {
            sequence
                .Init("PhaseToFinish", false)
                .Add(() => {
                    // Input is turned off and the finger and knife are destroyed before the
                    // effects play.
                    eventReceivable = false;
                    Destroy(finger.gameObject);
                    Destroy(knife.gameObject);

                    particleStarYellow.Play();
                })
                .Wait(0.2f)
                .PlaySE("Common/SE_Correct")
                .PlayVoice("Cake/RubCream/Voice_Complete")
                .WaitForFinishPlayVoice()
                .Add(() => {
                    // The swap to the decoration container waits until the completion voice has
                    // finished.
                    Root.instance.ToggleContainer<Decoration.Container, Container>();
                })
                .Run();
        }

        // クリーム移動
        public void OnPointerDown(PointerEventData eventData)
        {
            isRub = true;
            finger.Hide();
            knife.position = GetLocalPosition(eventData.position);
            knife.Show();
            beforePos = eventData.position;
        }

        public void OnDrag(PointerEventData eventData)
        {
            // Drags without an earlier pointer down are ignored, and so are drags after the fourth
            // step.
            if(!isRub){
                return;
            }
            if(rubCount >= 4){
                return;
            }
            knife.position = GetLocalPosition(eventData.position);

            // The spreading sound starts only when no sound effect is playing, so it repeats
            // without overlapping.
            if (!ResourceLoader.instance.IsPlayingSE()) {
                ResourceLoader.instance.PlaySE("Cake/RubCream/SE_Schmear");
            }

            // Adds the straight-line distance in screen pixels since the previous event. For
            // example, a move from (100,100) to (130,140) adds sqrt(900 + 1600) = 50.
            moveDistance += Mathf.Sqrt(
                                Mathf.Pow(Mathf.Abs(beforePos.x - eventData.position.x), 2.0f) +
                                Mathf.Pow(Mathf.Abs(beforePos.y - eventData.position.y), 2.0f));
            // Each time more than 500 pixels have built up, the cream image advances one step and
            // the counter resets, dropping any leftover distance. The fourth step reaches 4 and
            // starts PhaseToFinish, and after that OnDrag and OnPointerUp return early.
            if (moveDistance > 500)
            {
                cream.ChangeState();
                moveDistance = 0;
                if(++rubCount == 4){
                    PhaseToFinish();
                }
            }
            beforePos = eventData.position;
        }

        public void OnPointerUp(PointerEventData eventData)
        {
            // After the finish, a release does not bring the finger or knife back.
            if(rubCount >= 4){
                return;
            }
            finger.Show();
            knife.Hide();
            isRub = false;
        }

        Vector2 GetLocalPosition(Vector2 pos) {
            // Converts a screen point to world space through the 2D camera, then divides by the
            // canvas's X scale only, to get the position the pieces use.
            return Root.instance.camera2D.ScreenToWorldPoint(pos) / Root.instance.canvasResizer.canvas.gameObject.transform.localScale.x;
        }
    }
}
