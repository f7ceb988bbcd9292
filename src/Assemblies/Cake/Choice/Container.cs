/*
 * Runs the sponge-shape choice screen. Prepare queues its voices, sprite sheet and raw images
 * before the base preparation, and Perform shows the background, turntable and SpongeArea while
 * the guidance plays. PhaseNext is called by ButtonNext through the static instance; it stores the
 * chosen shape in the cake model and switches to the cream container.
 */
using System.Collections;
using ZennoVik.Libraries;
using Models;
using Models.Cake;

namespace Assemblies.Cake.Choice
{
    public class Container : global::ZennoVik.Assemblies.Core.Container
    {
        /// <summary>
        /// Assigned in Awake, so instance is null until a Choice container wakes, and a later one
        /// replaces it.
        /// </summary>
        private static Container _instance;
        public static Assemblies.Cake.Choice.Container instance {
            get { return _instance; }
        }
        private SpongeArea area;

        public override void Awake()
        {
            _instance = this;
        }

        public override void Prepare()
        {
            AddPrepareAudioItem("Cake/Choice/Voice_Guide01");
            AddPrepareAudioItem("Cake/Choice/Voice_DecideSponge");
            AddPrepareAudioItem("Cake/Choice/Voice_SelectSponge");
            AddPrepareSpriteSheet("Cake/Choice/Parts01");
            AddPrepareRawImage("Cake/Choice/background");
            AddPrepareRawImage("Cake/Choice/turn_table");
            base.Prepare();
            this.onPrepareDelegateList.Add(() => {
                return true;
            });
        }

        public override IEnumerator Perform()
        {
            yield return base.StartCoroutine(base.Perform());
            Root.instance.keyEventManager.RegisterKeyUpEventHandler(this, UnityEngine.KeyCode.Escape, Root.instance.ConfirmBackToHome);
            sequence.Init ("Start")
                .PlayVoice ("Cake/Choice/Voice_Guide01")
                .WaitForFinishPlayVoice ()
                .PlayVoice ("Cake/Choice/Voice_SelectSponge")
                .WaitForFinishPlayVoice ()
                .Add (() => {
                    // Created only after both guide voices finish, so the screen can't be advanced
                    // until the guidance has played.
                    Instantiate<ButtonNext>();
                })
            .Run ();

            Instantiate<Background>();
            Instantiate<TurnTable>();
            // Kept so PhaseNext can read its selection.
            area = Instantiate<SpongeArea>();
        }

        public void PhaseNext()
        {
            sequence.Init ("PhaseNext")
                .Add (() => {
                    // Cleared before the decide voice; area.selected is read only after the voice
                    // ends, right before the model is written.
                    area.eventReceivable = false;
                })
                .PlayVoice ("Cake/Choice/Voice_DecideSponge")
                .WaitForFinishPlayVoice ()
                .Add (() => {
                    Models.Cake.Cake.instance.shape = area.selected;
                    Root.instance.ToggleContainer<Assemblies.Cake.RubCream.Container, Assemblies.Cake.Choice.Container>();
                })
                .Run ();
        }
    }
}
