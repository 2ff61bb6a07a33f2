using System.Windows;
using System.Windows.Media.Animation;
using System.Windows.Media.Media3D;

namespace SeldaNix.ZAM3D.Extensions
{
    /// <summary>
    /// Discrete key frame for animating <see cref="Point3DCollection" /> values.
    /// Value keeps base value until the end of the KeyFrame's duration and then changes to the final keyframe value.
    /// </summary>
    public class ERDiscretePoint3DCollectionKeyFrame: ERPoint3DCollectionKeyFrame
    {
        /// <summary>
        /// When implemented in a derived class, creates a new instance of the <see cref="T:System.Windows.Freezable" /> derived class.
        /// </summary>
        /// <returns>
        /// The new instance.
        /// </returns>
        protected override Freezable CreateInstanceCore()
        {
            return new ERDiscretePoint3DCollectionKeyFrame();
        }

        /// <summary>
        /// Returns the base points until progress reaches 1, then this keyframe's points. At
        /// progress 0.99 the result still equals the base.
        /// </summary>
        protected override Point3DCollection InterpolateValueCore(Point3DCollection baseValue, double keyFrameProgress)
        {
            // Fills one of the two alternating buffers, so the collection returned by the previous
            // call is not cleared here.
            Point3DCollection ptsDst = flip ? ptsDst1 : ptsDst2;
            flip = !flip;
            ptsDst.Clear();

            if (keyFrameProgress < 1)
                for (int i = 0; i < baseValue.Count; i++)
                    ptsDst.Add(baseValue[i]);
            else
                for (int i = 0; i < Value.Count; i++)
                    ptsDst.Add(Value[i]);

            return ptsDst;
        }
    }
}
