/*
 * Holds a four-component homogeneous point as doubles, reachable both through the X, Y, Z, W
 * properties and through an indexer that maps 0 to 3 onto them in that order. FromVector3 lifts a
 * Unity Vector3 into it with W set to 1. The two conversions divide X, Y and Z by W to return
 * Cartesian coordinates, either as a double tuple or narrowed to a float Vector3.
 */
namespace Brilemex
{
    public struct HomogeneousPoint
    {
        /// <summary>
        /// Both accessors use the same mapping, and any index outside 0 to 3, negatives included,
        /// throws ArgumentOutOfRangeException rather than wrapping or clamping.
        /// </summary>
        public double this[int index]
        {
            get
            {
                double result;
                switch (index)
                {
                    case 0:
                    {
                        result = X;
                        break;
                    }
                    case 1:
                    {
                        result = Y;
                        break;
                    }
                    case 2:
                    {
                        result = Z;
                        break;
                    }
                    case 3:
                    {
                        result = W;
                        break;
                    }
                    default:
                    {
                        throw new System.ArgumentOutOfRangeException(nameof(index), index, null);
                    }
                }
                return result;
            }
            
            set
            {
                switch (index)
                {
                    case 0:
                    {
                        X = value;
                        break;
                    }
                    case 1:
                    {
                        Y = value;
                        break;
                    }
                    case 2:
                    {
                        Z = value;
                        break;
                    }
                    case 3:
                    {
                        W = value;
                        break;
                    }
                    default:
                    {
                        throw new System.ArgumentOutOfRangeException(nameof(index), index, null);
                    }
                }
                return;
            }
        }
        
        public HomogeneousPoint(double x, double y, double z, double w)
        {
            // A struct constructor must assign every field before it may call property setters, so
            // the backing fields are zeroed first and then overwritten through X, Y, Z and W.
            _w = 0;
            _x = 0;
            _y = 0;
            _z = 0;
            X = x;
            Y = y;
            Z = z;
            W = w;
        }
        
        public static HomogeneousPoint FromVector3(UnityEngine.Vector3 a)
        {
            // With W at 1 the round trip keeps the values: (2, 3, 4) becomes (2, 3, 4, 1), and
            // dividing by 1 gives (2, 3, 4) again.
            return new HomogeneousPoint(a.x, a.y, a.z, 1);
        }
        
        public (double, double, double) ToCartesianTuple()
        {
            // Each component is divided by W, so (4, 6, 8, 2) gives (2, 3, 4). With W equal to 0,
            // double division yields infinities or NaN instead of throwing.
            return (X / W,Y/W,Z/W);
        }
        
        public UnityEngine.Vector3 ToCartesianVector()
        {
            // The division happens in double and only the quotient is cast to float, so precision
            // is dropped once per component rather than before dividing.
            return new UnityEngine.Vector3((float)(X / W), (float)(Y / W), (float)(Z / W));
        }
        
        private double _x;
        
        private double _y;
        
        private double _z;
        
        private double _w;
        
        public double W
        {
            get
            {
                return _w;
            }
            
            set
            {
                _w = value;
            }
        }
        
        public double X
        {
            get
            {
                return _x;
            }
            
            set
            {
                _x = value;
            }
        }
        
        public double Y
        {
            get
            {
                return _y;
            }
            
            set
            {
                _y = value;
            }
        }
        
        public double Z
        {
            get
            {
                return _z;
            }
            
            set
            {
                _z = value;
            }
        }
    }
}
