using System;
using System.Windows.Media.Media3D;

namespace SeldaNix.ZAM3D.Extensions
{
    /// <summary>
    /// Implements basic KeyFrame3D functionality for non-discrete keyframes.
    /// </summary>
    public abstract class ERNonDiscretePoint3DCollectionKeyFrame: ERPoint3DCollectionKeyFrame
    {
        /// <summary>
        /// Gets the progress of the keyframe from the current key frame progress.
        /// <para />
        /// For example, if the keyframe progress was represented by a linear function,
        /// this would return keyFrameProgress (the identity).
        /// </summary>
        /// <param name="keyFrameProgress"></param>
        /// <returns></returns>
        protected abstract double GetProgress(double keyFrameProgress);

        /// <summary>
        /// Blends each point as (1 - d) * base + d * Value. With base X = 0, Value X = 10 and d =
        /// 0.25, the result X is 2.5.
        /// </summary>
        protected override Point3DCollection InterpolateValueCore(Point3DCollection baseValue, double keyFrameProgress)
        {
            Point3DCollection ptsDst = flip ? ptsDst1 : ptsDst2;
            flip = !flip;
            ptsDst.Clear();

            // Only indices present in both collections are blended. With 5 base points and 3
            // keyframe points, the result has 3 points.
            int count = Math.Min(baseValue.Count, Value.Count);
            double d = GetProgress(keyFrameProgress);
            for (int i = 0; i < count; i++)
                ptsDst.Add(new Point3D((1 - d)*baseValue[i].X + d*Value[i].X, (1 - d)*baseValue[i].Y + d*Value[i].Y, (1 - d)*baseValue[i].Z + d*Value[i].Z));

            return ptsDst;
        }
    }
}
