/*
 * Character picture whose sprite name comes from the character type stored on the character
 * Container.
 */
using System.Collections;

using ZennoVik.Assemblies.Core;

namespace Assemblies.Movie.Character
{
    public class Character: ZennoVik.Assemblies.Core.Image, ZennoVik.Assemblies.Core.IAssemblySprite
    {
        public override void Prepare()
        {
            base.Prepare();

            onPrepareDelegateList.Add(() =>
                {
                    if (Container.instance.characterType == Models.Movie.CharacterType.Nothing)
                    {
                        return false;
                    }

                    // Uses the enum value padded to two digits, so a type value of 3 gives
                    // "character_03"; the check above returns false while the type is Nothing.
                    imageName = ZennoVik.StringExtension.Sprintf("character_{0:D2}", (int)Container.instance.characterType);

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
