/*
 * Freezable list of key frames that the key frame animation stores as its KeyFrames value.
 * CreateInstanceCore makes copies keep this type.
 */
using System.Windows;
using System.Windows.Media.Animation;

namespace SeldaNix.ZAM3D.Extensions
{
    public class ERVector3DCollectionKeyFrameCollection : FreezableCollection<ERVector3DCollectionKeyFrame>
    {
        protected override System.Windows.Freezable CreateInstanceCore()
        {
            return new ERVector3DCollectionKeyFrameCollection();
        }
    }
}
