/*
 * Holds a key frame's value without blending. Until the segment's progress reaches 1, the result
 * copies the incoming collection, and after that it copies this frame's Value. Either copy is
 * written into one of two base-class buffers, picked by a toggled flag.
 */
using System.Windows.Media.Animation;
using System.Windows.Media.Media3D;

namespace SeldaNix.ZAM3D.Extensions
{
    public class ERDiscreteVector3DCollectionKeyFrame : ERVector3DCollectionKeyFrame
    {
        protected override System.Windows.Freezable CreateInstanceCore()
        {
            return new ERDiscreteVector3DCollectionKeyFrame();
        }
        protected override Vector3DCollection InterpolateValueCore(Vector3DCollection baseValue, double keyFrameProgress)
        {
            // Alternate between our two Vector3DCollections so that we don't always set a larger collection down to size
            Vector3DCollection newDst = flip ? this.ptsDst1 : this.ptsDst2;
            flip = !flip;

            newDst.Clear();

            // Only a progress of 1.0 or more switches to this frame's Value, so 0.99 still yields
            // baseValue's points.
            if (keyFrameProgress < 1.0)
            {
                for (int i = 0; i < baseValue.Count; i++)
                    newDst.Add(baseValue[i]);
            }
            else
            {
                for (int i = 0; i < this.Value.Count; i++)
                    newDst.Add(this.Value[i]);
            }
            return newDst;
        }
    }
}
