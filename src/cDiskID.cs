namespace TaltaVel
{
    using System;
    using System.Runtime.InteropServices;

    /// <summary>
    /// The disk object that Module1.construct builds in the 780-byte block from Module1.@new.
    /// </summary>
    [StructLayout(LayoutKind.Explicit, Size = 780)]
    public struct cDiskID
    {
        /// <summary>
        /// Non-zero when the last detection found at least one disk.
        /// </summary>
        [FieldOffset(4)]
        public byte found;
        /// <summary>
        /// GCHandle of the disk table (a List of rows), owned by this object until Module1.destruct.
        /// </summary>
        [FieldOffset(8)]
        public IntPtr disks;
    }
}
