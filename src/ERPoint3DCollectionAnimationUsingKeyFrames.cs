using System;
using System.Collections;
using System.Windows;
using System.Windows.Markup;
using System.Windows.Media.Animation;
using System.Windows.Media.Media3D;

namespace SeldaNix.ZAM3D.Extensions
{
    /// <summary>
    /// Animation class that animates Point3DCollection values.
    /// </summary>
    [ContentProperty("KeyFrames")]
    public class ERPoint3DCollectionAnimationUsingKeyFrames: ERPoint3DCollectionAnimationBase, IKeyFrameAnimation, IAddChild
    {
        #region Dependency properties definitions

        /// <summary>
        /// Dependency property definition for <see cref="KeyFrames" /> property.
        /// </summary>
        public static DependencyProperty KeyFramesProperty = DependencyProperty.Register(
            "KeyFrames", typeof (ERPoint3DCollectionKeyFrameCollection),
            typeof (ERPoint3DCollectionAnimationUsingKeyFrames));

        /// <summary>
        /// Dependency property definition for <see cref="AccumulationPoint" /> property.
        /// </summary>
        public static DependencyProperty AccumulationPointProperty = DependencyProperty.Register(
            "AccumulationPoint", typeof (Point3D),
            typeof (ERPoint3DCollectionAnimationUsingKeyFrames),
            new PropertyMetadata(new Point3D(0.0, 0.0, 0.0)));

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of <see cref="ERPoint3DCollectionAnimationUsingKeyFrames" /> class.
        /// </summary>
        public ERPoint3DCollectionAnimationUsingKeyFrames()
        {
            KeyFrames = new ERPoint3DCollectionKeyFrameCollection();
        }

        #endregion

        #region Properties

        /// <summary>
        /// A collection of keyframes.
        /// </summary>
        public ERPoint3DCollectionKeyFrameCollection KeyFrames
        {
            get { return (ERPoint3DCollectionKeyFrameCollection) GetValue(KeyFramesProperty); }
            set { SetValue(KeyFramesProperty, value); }
        }

        #endregion

        #region Methods

        /// <summary>
        /// When implemented in a derived class, creates a new freezable instance.
        /// </summary>
        /// <returns></returns>
        protected override Freezable CreateInstanceCore()
        {
            return new ERPoint3DCollectionAnimationUsingKeyFrames();
        }

        /// <summary>
        /// Adds a child object.
        /// </summary>
        /// <param name="child">The child object to add.</param>
        public void AddChild(object child)
        {
            // An object that is not an ERPoint3DCollectionKeyFrame is cast to null, and that null
            // is added to the collection.
            KeyFrames.Add(child as ERPoint3DCollectionKeyFrame);
        }

        /// <summary>
        /// Adds a text string as a child object.
        /// </summary>
        /// <param name="childText">The text to add.</param>
        public void AddText(string childText)
        {
            // Text content is always rejected; only keyframe objects are accepted as children.
            throw new InvalidOperationException();
        }

        /// <summary>
        /// Gets the natural duration.
        /// </summary>
        /// <returns></returns>
        private TimeSpan GetTotalTimeSpan()
        {
            // Natural duration is the largest TimeSpan key time. Percent, Uniform and Paced times
            // do not count toward it.
            var maxKeyTime = new TimeSpan(0);

            bool hasTimeSpan = false;

            foreach (ERPoint3DCollectionKeyFrame kf in KeyFrames)
                if (kf.KeyTime.Type == KeyTimeType.TimeSpan && kf.KeyTime.TimeSpan > maxKeyTime)
                {
                    maxKeyTime = kf.KeyTime.TimeSpan;
                    hasTimeSpan = true;
                }

            // With no TimeSpan key times, the duration falls back to one second.
            if (!hasTimeSpan)
                return TimeSpan.FromSeconds(1);
            return maxKeyTime;
        }

        /// <summary>
        /// Gets the actual TimeSpan for the given key frame.
        /// </summary>
        /// <param name="keyframe">The key frame.</param>
        /// <param name="timespanTotal">The total duration.</param>
        /// <param name="numKeyFrames">The number of key frames.</param>
        /// <returns></returns>
        private TimeSpan GetKeyFrameTime(ERPoint3DCollectionKeyFrame keyframe, TimeSpan timespanTotal, int numKeyFrames)
        {
            KeyTime kt = keyframe.KeyTime;
            var retVal = new TimeSpan(0);

            switch (kt.Type)
            {
                case KeyTimeType.TimeSpan:
                    retVal = kt.TimeSpan;
                    break;
                case KeyTimeType.Percent:
                    // A Percent key time scales the total: 0.25 of 2000 ms gives 500 ms.
                    retVal = TimeSpan.FromMilliseconds(kt.Percent*timespanTotal.TotalMilliseconds);
                    break;
                case KeyTimeType.Uniform:
                case KeyTimeType.Paced:
                    // Uniform and Paced both spread the keyframes evenly: 3 keyframes over 3000 ms
                    // land at 1000, 2000 and 3000 ms, by their index in KeyFrames.
                    retVal = TimeSpan.FromMilliseconds(timespanTotal.TotalMilliseconds*(KeyFrames.IndexOf(keyframe) + 1)/numKeyFrames);
                    break;
            }
            return retVal;
        }

        /// <summary>
        /// Gets the final key frame.
        /// </summary>
        /// <param name="timespanTotal">The timespan total.</param>
        /// <returns></returns>
        private ERPoint3DCollectionKeyFrame GetFinalKeyFrame(TimeSpan timespanTotal)
        {
            // Returns null only when there are no keyframes.
            ERPoint3DCollectionKeyFrame finalKeyFrame = null;

            TimeSpan finalKeyTime = new TimeSpan(0);

            foreach (ERPoint3DCollectionKeyFrame kf in KeyFrames)
            {
                TimeSpan kfTime = GetKeyFrameTime(kf, timespanTotal, KeyFrames.Count);
                // The comparison is strict, so among keyframes with equal times the earliest in
                // the list wins.
                if (finalKeyFrame == null || kfTime > finalKeyTime)
                {
                    finalKeyTime = kfTime;
                    finalKeyFrame = kf;
                }
            }

            return finalKeyFrame;
        }

        /// <summary>
        /// Gets the duration naturally.
        /// </summary>
        /// <param name="clock">The clock.</param>
        /// <returns></returns>
        protected override Duration GetNaturalDurationCore(Clock clock)
        {
            return new Duration(GetTotalTimeSpan());
        }

        /// <summary>
        /// Gets the value.
        /// </summary>
        /// <param name="defaultOriginValue">The default origin value.</param>
        /// <param name="defaultDestinationValue">The default destination value.</param>
        /// <param name="animationClock">The animation clock.</param>
        /// <returns></returns>
        protected override Point3DCollection GetCurrentValueCore(Point3DCollection defaultOriginValue, Point3DCollection defaultDestinationValue, AnimationClock animationClock)
        {
            // A null progress means the clock is not active, and no value is produced.
            if (animationClock.CurrentProgress == null)
                return null;

            TimeSpan totalTimeSpan = GetTotalTimeSpan();
            TimeSpan actualDuration;
            // An explicit Duration overrides the natural one. Percent and Uniform times are then
            // computed against that explicit span.
            if (Duration.HasTimeSpan)
                actualDuration = Duration.TimeSpan;
            else
                actualDuration = totalTimeSpan;

            // Converts progress into elapsed time: progress 0.5 of 4000 ms gives 2000 ms.
            TimeSpan currentTime = TimeSpan.FromMilliseconds(actualDuration.TotalMilliseconds*animationClock.CurrentProgress.Value);

            int count = KeyFrames.Count;
            // With no keyframes there is nothing to interpolate, and the destination value is kept.
            if (count == 0)
                return defaultDestinationValue;

            ERPoint3DCollectionKeyFrame previousKeyFrame = null;
            ERPoint3DCollectionKeyFrame nextKeyFrame = null;

            // Finds the latest keyframe strictly before the current time and the earliest one at
            // or after it. A keyframe exactly at the current time counts as "next".
            foreach (ERPoint3DCollectionKeyFrame keyFrame in KeyFrames)
            {
                TimeSpan kfTime = GetKeyFrameTime(keyFrame, actualDuration, count);
                if (kfTime < currentTime)
                    if (previousKeyFrame == null || kfTime > GetKeyFrameTime(previousKeyFrame, actualDuration, count))
                        previousKeyFrame = keyFrame;

                if (currentTime <= kfTime)
                    if (nextKeyFrame == null || kfTime < GetKeyFrameTime(nextKeyFrame, actualDuration, count))
                        nextKeyFrame = keyFrame;
            }

            ERPoint3DCollectionKeyFrame currentKeyFrame;
            Point3DCollection baseValue;
            double normalizedTime;

            // Before the first keyframe, interpolation starts from the animation's origin value,
            // or from zero when additive, as the origin is then added below.
            if (previousKeyFrame == null)
            {
                currentKeyFrame = nextKeyFrame;
                baseValue = IsAdditive ? new Point3DCollection(new Point3D[defaultOriginValue.Count]) : defaultOriginValue;
                // At 500 ms with the next keyframe at 2000 ms, normalized progress is 0.25. A next
                // keyframe at zero has completed its segment, so progress is 1.
                TimeSpan nextKeyTime = GetKeyFrameTime(nextKeyFrame, actualDuration, count);
                normalizedTime = nextKeyTime == TimeSpan.Zero ? 1.0 : currentTime.TotalMilliseconds/nextKeyTime.TotalMilliseconds;
            }
            else if (nextKeyFrame != null)
            {
                currentKeyFrame = nextKeyFrame;
                baseValue = previousKeyFrame.Value;
                // Progress is local to the pair: previous at 1000 ms, next at 3000 ms, current at
                // 2000 ms gives 0.5.
                normalizedTime = (currentTime.TotalMilliseconds - GetKeyFrameTime(previousKeyFrame, actualDuration, count).TotalMilliseconds)/
                                 (GetKeyFrameTime(nextKeyFrame, actualDuration, count).TotalMilliseconds - GetKeyFrameTime(previousKeyFrame, actualDuration, count).TotalMilliseconds);
            }
            else
            {
                // After the last keyframe, the value holds at that keyframe's Value with progress
                // 1.
                currentKeyFrame = previousKeyFrame;
                baseValue = previousKeyFrame.Value;
                normalizedTime = 1.0;
            }

            // The result is one of the keyframe's reused buffers. The offsets below modify it in
            // place.
            Point3DCollection currentValue = currentKeyFrame.InterpolateValue(baseValue, normalizedTime);

            // The origin is added to every value, so an additive animation starts at the origin
            // and each keyframe's Value is an offset from it.
            if (IsAdditive)
            {
                count = Math.Min(currentValue.Count, defaultOriginValue.Count);
                for (int i = 0; i < count; i++)
                {
                    Point3D newValue = currentValue[i];
                    newValue.X += defaultOriginValue[i].X;
                    newValue.Y += defaultOriginValue[i].Y;
                    newValue.Z += defaultOriginValue[i].Z;
                    currentValue[i] = newValue;
                }
            }

            if (IsCumulative)
            {
                // WPF iterations start at 1. With a null iteration the value is treated as the
                // first pass, so nothing is added.
                int iteration = animationClock.CurrentIteration ?? 1;

                if (iteration > 1)
                {
                    // Each repeat after the first shifts the points by the final keyframe's value:
                    // in the third iteration, 2 × that value is added.
                    Point3DCollection accValue = GetFinalKeyFrame(actualDuration).Value;
                    count = Math.Min(currentValue.Count, accValue.Count);
                    for (int i = 0; i < count; i++)
                    {
                        Point3D newValue = currentValue[i];
                        newValue.X += (iteration - 1)*accValue[i].X;
                        newValue.Y += (iteration - 1)*accValue[i].Y;
                        newValue.Z += (iteration - 1)*accValue[i].Z;
                        currentValue[i] = newValue;
                    }
                }
            }

            // The offset is applied per repeat, on top of any cumulative shift: in iteration 3
            // with AccumulationPoint (1,0,0), X increases by 2.
            if (AccumulationPoint != new Point3D(0, 0, 0) && animationClock.CurrentIteration != null)
            {
                int iteration = animationClock.CurrentIteration.Value;

                if (iteration > 1)
                    for (int i = 0; i < currentValue.Count; i++)
                    {
                        Point3D newValue = currentValue[i];
                        newValue.X += (iteration - 1)*AccumulationPoint.X;
                        newValue.Y += (iteration - 1)*AccumulationPoint.Y;
                        newValue.Z += (iteration - 1)*AccumulationPoint.Z;
                        currentValue[i] = newValue;
                    }
            }

            return currentValue;
        }

        /// <summary>
        /// A collection of <see cref="ERPoint3DCollectionKeyFrame"/> objects.
        /// </summary>
        /// <value></value>
        IList IKeyFrameAnimation.KeyFrames
        {
            // The untyped interface view uses the same dependency property as the typed KeyFrames.
            get { return (IList) GetValue(KeyFramesProperty); }
            set { SetValue(KeyFramesProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the animation is additive.
        /// </summary>
        /// <value>
        ///     <c>true</c> if this instance is additive; otherwise, <c>false</c>.
        /// </value>
        public bool IsAdditive
        {
            get { return (bool) GetValue(IsAdditiveProperty); }
            set { SetValue(IsAdditiveProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [animation is cumulative].
        /// </summary>
        /// <value>
        ///     <c>true</c> if [animation is cumulative]; otherwise, <c>false</c>.
        /// </value>
        public bool IsCumulative
        {
            get { return (bool) GetValue(IsCumulativeProperty); }
            set { SetValue(IsCumulativeProperty, value); }
        }

        /// <summary>
        /// Gets or sets the accumulation 3D point that is added to the animation each iteration beyond the first.
        /// </summary>
        /// <value>
        /// The accumulation point.
        /// </value>
        public Point3D AccumulationPoint
        {
            get { return (Point3D) GetValue(AccumulationPointProperty); }
            set { SetValue(AccumulationPointProperty, value); }
        }

        #endregion
    }
}
