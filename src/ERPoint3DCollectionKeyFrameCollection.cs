namespace SeldaNix.ZAM3D.Extensions
{
    /// <summary>
    /// Collection for 3D point keyframes.
    /// </summary>
    public class ERPoint3DCollectionKeyFrameCollection : System.Windows.FreezableCollection<ERPoint3DCollectionKeyFrame>
    {
        /// <summary>
        /// Creates a new instance of <see cref="ERPoint3DCollectionKeyFrameCollection"/> class.
        /// </summary>
        protected override System.Windows.Freezable CreateInstanceCore()
        {
            // Freezable cloning calls this to make an empty instance of the same type before
            // copying the items.
            return new ERPoint3DCollectionKeyFrameCollection();
        }
    }
}
