/*
 * Plain data types that describe a model input image and a pixel rectangle, with no behaviour of
 * their own. InputSpec gathers element type, memory layout, channel order, value range, dimensions
 * and row stride; its nested Range pairs a range type with four mean and four standard-deviation
 * slots.
 */
namespace Brilemex
{
    public static class Preprocessing
    {
        public struct InputSpec
        {
            /// <summary>
            /// Every nested enum starts at zero, so a zero-initialised InputSpec means U8, CHW, RGB
            /// and a P0_P255 range.
            /// </summary>
            public Dtype DataType;
            public Layout DataLayout;
            public Order ChannelOrder;
            public Range ValueRange;
            public int Width;
            public int Height;
            /// <summary>
            /// Native-sized integer, so the stride width follows the platform pointer size.
            /// </summary>
            public nint StrideBytes;

            public enum Dtype
            {
                U8 = 0,
                F32 = 1,
            }

            public enum Layout
            {
                /// <summary>
                /// CHW stores each channel as a full plane, while HWC interleaves the channels of
                /// each pixel.
                /// </summary>
                CHW = 0,
                HWC = 1,
            }

            public enum Order
            {
                RGB = 0,
                BGR = 1,
            }

            public struct Range
            {
                public Type type;
                public double mean0;
                public double mean1;
                public double mean2;
                public double mean3;
                public double std0;
                public double std1;
                public double std2;
                public double std3;

                public enum Type
                {
                    P0_P255 = 0,
                    P0_P1 = 1,
                    N1_P1 = 2,
                    Normalized = 3,
                }
            }
        }

        /// <summary>
        /// Edges are four independent integers; nothing here enforces Left not exceeding Right or
        /// Top not exceeding Bottom.
        /// </summary>
        public struct BoundingBox
        {
            public int Left;
            public int Top;
            public int Right;
            public int Bottom;
        }
    }
}
