/*
 * An image sprite with no behaviour of its own beyond its base class; both overrides defer to the
 * base implementation.
 */
namespace Assemblies.Common.NewArrivalShelf
{
    using ZennoVik.Assemblies.Core;
    using System.Collections;
    public class Background1 : Image, IAssemblySprite
    {
        public Background1() : base()
        {
        }

        public override void Prepare()
        {
            base.Prepare();
            // The registered prepare callback does no work and returns true.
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
