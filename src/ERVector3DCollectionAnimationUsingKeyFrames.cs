using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media.Media3D;
using System.Windows.Media.Animation;
using System.Windows;
using System.Windows.Markup;

namespace SeldaNix.ZAM3D.Extensions
{
    /// <summary>
    /// XAML child elements go into KeyFrames, and AddChild below receives them when they are added
    /// through IAddChild.
    /// </summary>
    [ContentProperty("KeyFrames")]
    public class ERVector3DCollectionAnimationUsingKeyFrames : ERVector3DCollectionAnimationBase, IKeyFrameAnimation, IAddChild
    {
        public ERVector3DCollectionKeyFrameCollection KeyFrames
        {
            get { return (ERVector3DCollectionKeyFrameCollection)GetValue(KeyFramesProperty); }
            set { SetValue(KeyFramesProperty, value); }
        }

        /// <summary>
        /// Collection of custom key frames.
        /// </summary>
        System.Collections.IList IKeyFrameAnimation.KeyFrames
        {
            get { return (ERVector3DCollectionKeyFrameCollection)GetValue(KeyFramesProperty); }
            set { SetValue(KeyFramesProperty, value); }
        }

        /// <summary>
        /// Indicates if additive animation is enabled for this object.
        /// </summary>
        public bool IsAdditive
        {
            get { return (bool)GetValue(IsAdditiveProperty); }
            set { SetValue(IsAdditiveProperty, value); }
        }

        /// <summary>
        /// Whether or not cumulative animation is enabled for this Vector3DCollection.
        /// </summary>
        public bool IsCumulative
        {
            get { return (bool)GetValue(IsCumulativeProperty); }
            set { SetValue(IsCumulativeProperty, value); }
        }

        /// <summary>
        /// Defines the point for the accumulation of the Vector3DCollection array.
        /// </summary>
        public Vector3D AccumulationPoint
        {
            get { return (Vector3D)GetValue(AccumulationPointProperty); }
            set { SetValue(AccumulationPointProperty, value); }
        }

        /// <summary>
        /// Initializes a new instance of this class.
        /// </summary>
        public ERVector3DCollectionAnimationUsingKeyFrames()
        {
            // Each instance starts with its own empty collection, so key frames are never shared
            // through the dependency property's default value.
            KeyFrames = new ERVector3DCollectionKeyFrameCollection();
        }

        public static DependencyProperty KeyFramesProperty
            = DependencyProperty.Register
                ("KeyFrames",
                typeof(ERVector3DCollectionKeyFrameCollection),
                typeof(ERVector3DCollectionAnimationUsingKeyFrames));

        /// <summary>
        /// Freezable cloning needs this override to create an instance of this exact type.
        /// </summary>
        protected override Freezable CreateInstanceCore()
        {
            return new ERVector3DCollectionAnimationUsingKeyFrames();
        }

        public void AddChild(object child)
        {
            // A child that is not a key frame becomes null through the "as" cast, and that null is
            // what gets added.
            KeyFrames.Add(child as ERVector3DCollectionKeyFrame);
        }

        public void AddText(string childText)
        {
            // Loose text cannot be a key frame, so text content is always rejected.
            throw new InvalidOperationException();
        }

        /// <summary>
        /// The natural length is the largest TimeSpan key time. If no frame has a TimeSpan key
        /// time, it falls back to one second.
        /// </summary>
        private TimeSpan GetTotalTimeSpan()
        {
            TimeSpan totalDuration = new TimeSpan();
            bool hasTime = false;
            foreach (ERVector3DCollectionKeyFrame keyFrame in this.KeyFrames)
            {
                KeyTime kt = keyFrame.KeyTime;
                if (kt.Type == KeyTimeType.TimeSpan)
                {
                    if (kt.TimeSpan > totalDuration)
                    {
                        totalDuration = kt.TimeSpan;
                        hasTime = true;
                    }
                }
            }

            if (!hasTime)
            {
                // If all of the key frames are percent- or paced-based, then the animation will take one second. 
                return TimeSpan.FromSeconds(1);
            }

            // Otherwise it is the largest time that was specified.               
            return totalDuration;
        }

        /// <summary>
        /// A percent key time scales the total, so 0.25 of 2000 ms gives 500 ms. Uniform and paced
        /// key times both spread the frames evenly by their index, so 4 frames over 2000 ms land at
        /// 500, 1000, 1500 and 2000 ms.
        /// </summary>
        private TimeSpan GetKeyFrameTime(ERVector3DCollectionKeyFrame keyframe, TimeSpan timespanTotal, int numKeyFrames)
        {
            KeyTime keyTime = keyframe.KeyTime;

            TimeSpan result = new TimeSpan();
            switch (keyTime.Type)
            {
                case KeyTimeType.TimeSpan:
                    result = keyTime.TimeSpan;
                    break;
                case KeyTimeType.Percent:
                    result = TimeSpan.FromMilliseconds(keyTime.Percent * timespanTotal.TotalMilliseconds);
                    break;
                case KeyTimeType.Uniform:
                case KeyTimeType.Paced:
                    result = TimeSpan.FromMilliseconds(timespanTotal.TotalMilliseconds * (KeyFrames.IndexOf(keyframe) + 1) / numKeyFrames);
                    break;
            }
            return result;
        }

        /// <summary>
        /// Only a strictly later time replaces the current pick, so among frames with equal times
        /// the earliest in the list wins. This returns null only when there are no frames.
        /// </summary>
        private ERVector3DCollectionKeyFrame GetFinalKeyFrame(TimeSpan timespanTotal)
        {
            // Retrieve the last key frame which will be used to accumulate the Vector3DCollection values over each
            // iteration of the animation.
            ERVector3DCollectionKeyFrame finalKeyFrame = null;
            TimeSpan maxKeyTime = new TimeSpan();
            TimeSpan currentKeyTime;
            foreach (ERVector3DCollectionKeyFrame keyFrame in this.KeyFrames)
            {
                currentKeyTime = GetKeyFrameTime(keyFrame, timespanTotal, this.KeyFrames.Count);

                if (finalKeyFrame == null || currentKeyTime > maxKeyTime)
                {
                    maxKeyTime = currentKeyTime;
                    finalKeyFrame = keyFrame;
                }
            }

            return finalKeyFrame;
        }

        protected override Duration GetNaturalDurationCore(Clock clock)
        {
            return new Duration(GetTotalTimeSpan());
        }
        protected override Vector3DCollection GetCurrentValueCore(Vector3DCollection defaultOriginValue, Vector3DCollection defaultDestinationValue, AnimationClock animationClock)
        {

            // With no progress the clock is inactive, and returning null leaves the value unset.
            if (!animationClock.CurrentProgress.HasValue)
            {
                return null;
            }

            TimeSpan totalDuration = GetTotalTimeSpan();
            // An explicit Duration rescales percent and uniform key times. TimeSpan key times stay
            // absolute.
            TimeSpan duration = (base.Duration.HasTimeSpan) ? base.Duration.TimeSpan : totalDuration;
            TimeSpan currentTime = TimeSpan.FromMilliseconds(duration.TotalMilliseconds * animationClock.CurrentProgress.Value);

            int numKeyFrames = KeyFrames.Count;
            // With no key frames there is nothing to interpolate, and the destination value is kept.
            if (numKeyFrames == 0)
            {
                return defaultDestinationValue;
            }

            // Search for the two key frames that the current time is between.
            ERVector3DCollectionKeyFrame prevFrame = null;
            ERVector3DCollectionKeyFrame nextFrame = null;
            foreach (ERVector3DCollectionKeyFrame keyFrame in KeyFrames)
            {
                TimeSpan keyTime = GetKeyFrameTime(keyFrame, duration, numKeyFrames);

                if (keyTime < currentTime)
                {
                    // prevFrame is the latest frame strictly before now, and nextFrame is the
                    // earliest frame at or after now. At exactly a key time, that frame is next,
                    // and its segment reaches progress 1.
                    if (prevFrame == null || (keyTime > GetKeyFrameTime(prevFrame, duration, numKeyFrames)))
                    {
                        prevFrame = keyFrame;
                    }
                }

                if (currentTime <= keyTime)
                {
                    if (nextFrame == null || (keyTime < GetKeyFrameTime(nextFrame, duration, numKeyFrames)))
                    {
                        nextFrame = keyFrame;
                    }
                }
            }

            ERVector3DCollectionKeyFrame secondFrame;
            Vector3DCollection firstValue;
            double segmentProgress;
            // Before the first frame, interpolation starts from the origin value, or from zero when
            // additive, as the origin is then added below. If that frame's time is zero, its
            // segment is complete and the progress is 1.
            if (prevFrame == null) 
            {
                // current time is before start of first frame interval
                secondFrame = nextFrame;
                firstValue = IsAdditive ? new Vector3DCollection(new Vector3D[defaultOriginValue.Count]) : defaultOriginValue;
                TimeSpan nextKeyTime = GetKeyFrameTime(nextFrame, duration, numKeyFrames);
                segmentProgress = (nextKeyTime == TimeSpan.Zero) ? 1.0 : currentTime.TotalMilliseconds / 
                    nextKeyTime.TotalMilliseconds;
            }
            else if (nextFrame != null) 
            {
                // current time is after start of prevFrame, and before start of nextFrame
                secondFrame = nextFrame;
                firstValue = prevFrame.Value;
                segmentProgress = (currentTime.TotalMilliseconds - GetKeyFrameTime(prevFrame, duration, numKeyFrames).TotalMilliseconds) / (GetKeyFrameTime(nextFrame, duration, numKeyFrames).TotalMilliseconds - GetKeyFrameTime(prevFrame, duration, numKeyFrames).TotalMilliseconds);
            }
            else
            {
                // current time is after prevFrame, with nothing after
                secondFrame = prevFrame;
                firstValue = prevFrame.Value;
                segmentProgress = 1.0;
            }

            Vector3DCollection currentValue = secondFrame.InterpolateValue(firstValue, segmentProgress);

            // The origin is added to every value, so an additive animation starts at the origin
            // and each key frame's Value is an offset from it. Only indices present in both
            // collections are summed.
            if (IsAdditive)
            {
                int count = Math.Min(currentValue.Count, defaultOriginValue.Count);
                Vector3D pt;
                for (int i = 0; i < count; i++)
                {
                    pt = currentValue[i];
                    pt.X += defaultOriginValue[i].X;
                    pt.Y += defaultOriginValue[i].Y;
                    pt.Z += defaultOriginValue[i].Z;
                    currentValue[i] = pt;
                }
            }

            if (IsCumulative)
            {
                if (animationClock.CurrentIteration.HasValue)
                {
                    // Iteration counts from 1, so iteration 3 adds the final frame's value twice.
                    int iteration = animationClock.CurrentIteration.Value;

                    if (iteration > 1)
                    {
                        // Retrieve the last key frame which will be used to accumulate the Vector3DCollection values over each
                        // iteration of the animation.
                        Vector3DCollection finalValue = GetFinalKeyFrame(duration).Value;

                        Vector3D pt;
                        int count = Math.Min(currentValue.Count, finalValue.Count);
                        for (int i = 0; i < count; i++)
                        {
                            pt = currentValue[i];
                            pt.X += (iteration - 1) * finalValue[i].X;
                            pt.Y += (iteration - 1) * finalValue[i].Y;
                            pt.Z += (iteration - 1) * finalValue[i].Z;
                            currentValue[i] = pt;
                        }
                    }
                }
            }

            // The offset applies to every vector on each repeat. An AccumulationPoint of (1,0,0)
            // on iteration 3 adds (2,0,0). This is independent of IsCumulative, so both can apply
            // together.
            if (this.AccumulationPoint != new Vector3D(0, 0, 0))
            {
                if (animationClock.CurrentIteration.HasValue)
                {
                    int iteration = animationClock.CurrentIteration.Value;

                    if (iteration > 1)
                    {
                        Vector3D pt;

                        for (int i = 0; i < currentValue.Count; i++)
                        {
                            pt = currentValue[i];
                            pt.X += (iteration - 1) * this.AccumulationPoint.X;
                            pt.Y += (iteration - 1) * this.AccumulationPoint.Y;
                            pt.Z += (iteration - 1) * this.AccumulationPoint.Z;
                            currentValue[i] = pt;
                        }
                    }
                }
            }
            return currentValue;

        }

        public static DependencyProperty AccumulationPointProperty
            = DependencyProperty.Register
                ("AccumulationPoint",
                typeof(Vector3D),
                typeof(ERVector3DCollectionAnimationUsingKeyFrames),
                new PropertyMetadata(new Vector3D(0, 0, 0)));
    }

}
