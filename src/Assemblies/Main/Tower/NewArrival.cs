/*
 * Badge image whose sprite name is a count for one content type. NewArrivalBackground sets
 * contents right after creating the badge, and Prepare picks the image from that value.
 */
using System.Collections;
using UnityEngine.EventSystems;

using ZennoVik.Assemblies.Core;

namespace Assemblies.Main.Tower
{
    public class NewArrival: ZennoVik.Assemblies.Core.Image, ZennoVik.Assemblies.Core.IAssemblySprite
    {
        public Models.Common.NewArrival.ContentType contents = Models.Common.NewArrival.ContentType.Tower;

        public override void Prepare()
        {
            base.Prepare();

            onPrepareDelegateList.Add(() =>
                {
                    // Tower is the default value, so this returns false until contents is changed
                    // to another type.
                    if (Models.Common.NewArrival.ContentType.Tower == contents)
                    {
                        return false;
                    }

                    if (Models.Common.NewArrival.ContentType.Movie == contents)
                    {
                        imageName = "1";
                    }
                    else
                    {
                        // Any other type uses the size of its cached information list as the image
                        // name, so 3 cached entries select image "3".
                        imageName = Models.Common.NewArrival.instance.GetInformationListFromCache(contents).Count.ToString();
                    }

                    return true;
                }
            );
        }

        public override IEnumerator Perform()
        {
            yield return StartCoroutine(base.Perform());
        }
    }
}
