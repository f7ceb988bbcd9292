/*
 * A plain rect with no behaviour of its own beyond its base class; both overrides only defer to
 * the base implementation.
 */
namespace Assemblies.Common.NewArrivalShelf
{
    using ZennoVik.Assemblies.Core;
    using System.Collections;
    public class CoasterArea : Rect
    {
        public CoasterArea() : base()
        {
        }

        public override void Prepare()
        {
            base.Prepare();
            // The prepare callback does no work and returns true.
            this.onPrepareDelegateList.Add(delegate {
                return true;
            });
        }

        public override IEnumerator Perform()
        {
            yield return this.StartCoroutine(base.Perform());
        }
    }
}
