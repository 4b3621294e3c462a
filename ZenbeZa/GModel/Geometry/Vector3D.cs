using System;

namespace ZenbeZa.GModel.Geometry
{
    /// <summary>
    /// 3D vector with double components
    /// </summary>
    public struct Vector3D
    {
        #region constructors
        public Vector3D(double x, double y, double z)
        {
            this.m_x = x;
            this.m_y = y;
            this.m_z = z;
        }
        #endregion 
        #region Public Properties

        /// <summary> Length
        /// </summary>
        /// <value></value>
        public double Length
        {
            // Euclidean norm, e.g. (3, 4, 0) gives 5. Squaring very large components can overflow
            // to infinity; GetNormal scales first to avoid that.
            get { return Math.Sqrt(this.m_x * this.m_x + this.m_y * this.m_y + this.m_z * this.m_z); }
        }

        /// <summary>
        /// LengthSquared
        /// </summary>
        public double LengthSquared
        {
            // Avoids the square root, so use it when only comparing lengths. (3, 4, 0) gives 25.
            get { return (this.m_x * this.m_x + this.m_y * this.m_y + this.m_z * this.m_z); }
        }

        #endregion
                                                                                
        #region Public Methods

        public void Normalize()
        {
            // The struct replaces itself with its unit vector. A zero vector divides 0 by 0 in
            // GetNormal and leaves every component NaN.
            this = this.GetNormal();
        }

        /// <summary> Calculates the angle between two vectors.
        /// Method: angular <see cref="http://en.wikipedia.org/wiki/Vector_algebra_relations#Angular" >Angular separation using atan</see>
        /// </summary>
        /// <param name="vector1">first vector  as Vector3D</param>
        /// <param name="vector2">second vector as Vector3D</param>
        /// <returns>the angle in degree</returns>
        public static double AngleBetween(Vector3D vector1, Vector3D vector2)
        {
            // The parameters are copies, so normalizing them here leaves the caller's vectors
            // unchanged.
            vector1.Normalize();
            vector2.Normalize();
            double angle = 0;

            // For obtuse angles the half-chord of the difference approaches 1, where Asin loses
            // precision, so the angle is measured from the opposite direction and subtracted from
            // pi.
            if (DotProduct(vector1, vector2) < 0.0)
            {
                Vector3D sum = -vector1 - vector2;
                // The length of -v1 - v2 is the chord to the negated vector. For opposite unit
                // vectors it is 0, giving pi, which is 180 degrees.
                angle = Math.PI - (2.0 * Math.Asin(sum.Length / 2.0));
            }
            else
            {
                Vector3D difference = vector1 - vector2;
                // Unit vectors at angle t are 2*sin(t/2) apart. For (1,0,0) and (0,1,0) the chord
                // is sqrt(2), Asin(sqrt(2)/2) is pi/4, and doubled that gives 90 degrees.
                angle = 2.0 * Math.Asin(difference.Length / 2.0);
            }
            // Callers get degrees, not radians.
            return angle * (180.0 / Math.PI);

        }

        /// <summary>
        /// Negates the value of the specified Vector3D value.
        /// </summary>
        /// <param name="vector">vector to be negated</param>
        /// <returns>this</returns>
        public static Vector3D operator -(Vector3D vector)
        {
            return new Vector3D(-vector.m_x, -vector.m_y, -vector.m_z);
        }

        /// <summary>
        /// Negates the value of the specified Vector3D
        /// </summary>
        public void Negate()
        {
            this.m_x = -this.m_x;
            this.m_y = -this.m_y;
            this.m_z = -this.m_z;
        }

        /// <summary>
        /// Adds two vectors of type Vector3D
        /// </summary>
        /// <param name="vector1">first vector</param>
        /// <param name="vector2">second vector</param>
        /// <returns>the result of addition as Vector3D</returns>
        public static Vector3D operator +(Vector3D vector1, Vector3D vector2)
        {
            return new Vector3D(vector1.m_x + vector2.m_x,
                            vector1.m_y + vector2.m_y,
                            vector1.m_z + vector2.m_z);
        }

        /// <summary>
        /// Add - Adds vector1 to vector2 and returns the sum as a Vector3D
        /// </summary>
        /// <param name="vector1">first vector</param>
        /// <param name="vector2">second vector</param>
        /// <returns></returns>
        public static Vector3D Add(Vector3D vector1, Vector3D vector2)
        {
            return new Vector3D(vector1.m_x + vector2.m_x,
                                vector1.m_y + vector2.m_y,
                                vector1.m_z + vector2.m_z);
        }

        /// <summary>
        /// Subtracts the specified Vector3D value from another Vector3D value.
        /// </summary>
        /// <param name="vector1">first vector</param>
        /// <param name="vector2">seconf vector</param>
        /// <returns></returns>
        public static Vector3D operator -(Vector3D vector1, Vector3D vector2)
        {
            return new Vector3D(vector1.m_x - vector2.m_x,
                                vector1.m_y - vector2.m_y,
                                vector1.m_z - vector2.m_z);
        }
        /// <summary>
        /// Subtracts - Subtract vector2 from vector1, return a Vector3D
        /// </summary>
        /// <param name="vector1">first vector</param>
        /// <param name="vector2">second vector</param>
        /// <returns></returns>
        public static Vector3D Subtract(Vector3D vector1, Vector3D vector2)
        {
            return new Vector3D(vector1.m_x - vector2.m_x,
                                vector1.m_y - vector2.m_y,
                                vector1.m_z - vector2.m_z);
        }

        /// <summary>
        /// +    Adds a vector3D and a Point3D to form a Point3D
        /// </summary>
        /// <param name="vector">instance of Vector3D</param>
        /// <param name="point">a Point3D</param>
        /// <returns></returns>
        public static Point3D operator +(Vector3D vector, Point3D point)
        {
            return new Point3D(vector.m_x + point.m_x, 
                               vector.m_y + point.m_y,
                               vector.m_z + point.m_z);
        }
        /// <summary>
        /// Add - Adds a vector to a point and returns the result as a Point3D
        /// </summary>
        /// <param name="vector"></param>
        /// <param name="point"></param>
        /// <returns></returns>
        public static Point3D Add(Vector3D vector, Point3D point)
        {
            return new Point3D(vector.m_x + point.m_x, 
                               vector.m_y + point.m_y,
                               vector.m_z + point.m_z);
        }

        /// <summary>
        /// -    Subtract a Point3D from a Vector3D to form a Point3D
        /// </summary>
        /// <param name="vector"></param>
        /// <param name="point"></param>
        /// <returns></returns>
        public static Point3D operator -(Vector3D vector, Point3D point)
        {
            return new Point3D(vector.m_x - point.m_x, 
                               vector.m_y - point.m_y,
                               vector.m_z - point.m_z);
        }

        /// <summary>
        /// Subtract - Subtract a point from a vector and returns the values as Point3D
        /// </summary>
        /// <param name="vector"></param>
        /// <param name="point"></param>
        /// <returns></returns>
        public static Point3D Subtract(Vector3D vector, Point3D point)
        {
            return new Point3D(vector.m_x - point.m_x, 
                               vector.m_y - point.m_y,
                               vector.m_z - point.m_z);
        }

        /// <summary>
        /// *    Multiplies a Vector3D by a scalar to yield a Vector3D.
        /// </summary>
        /// <param name="vector">source vector</param>
        /// <param name="scalar">scalar number of type double</param>
        /// <returns></returns>
        public static Vector3D operator *(Vector3D vector, double scalar)
        {
            return new Vector3D(vector.m_x * scalar,
                                vector.m_y * scalar,
                                vector.m_z * scalar);
        }
        /// <summary>
        /// Multiply - Multiplies a vector by a scalar.
        /// </summary>
        /// <param name="vector"></param>
        /// <param name="scalar"></param>
        /// <returns></returns>
        public static Vector3D Multiply(Vector3D vector, double scalar)
        {
            return new Vector3D(vector.m_x * scalar,
                                vector.m_y * scalar,
                                vector.m_z * scalar);
        }

        /// <summary>
        /// *    Multiplies a scalar with a Vector3D
        /// </summary>
        /// <param name="scalar">scalar number of type double</param>
        /// <param name="vector"></param>
        /// <returns></returns>
        public static Vector3D operator *(double scalar, Vector3D vector)
        {
            return new Vector3D(vector.m_x * scalar, 
                                vector.m_y * scalar,
                                vector.m_z * scalar);
        }

        /// <summary>
        /// Multiply - Multiplies a scalar by a vector.
        /// </summary>
        /// <param name="scalar"></param>
        /// <param name="vector"></param>
        /// <returns></returns>
        public static Vector3D Multiply(double scalar, Vector3D vector)
        {
            return new Vector3D(vector.m_x * scalar,
                                vector.m_y * scalar,
                                vector.m_z * scalar);
        }

        /// <summary>
        /// / Divides a Vector3D by a scalar  of type double and returns a Vector3D.
        /// </summary>
        /// <param name="vector"></param>
        /// <param name="scalar"></param>
        /// <returns></returns>
        public static Vector3D operator /(Vector3D vector, double scalar)
        {
            // Multiplies by the reciprocal. Dividing by 0 gives infinities or NaN and no exception
            // is thrown.
            return vector * (1d /scalar);
        }

        /// <summary>
        /// Divide - Divides a vector by a scalar.
        /// </summary>
        /// <param name="vector"></param>
        /// <param name="scalar"></param>
        /// <returns></returns>
        public static Vector3D Divide(Vector3D vector, double scalar)
        {

            return vector * (1d/scalar);
        }
        /// <summary>
        /// *    Multiplies a Vector3D by a Matrix3D to yield a Vector3D.
        /// </summary>
        /// <param name="vector"></param>
        /// <param name="matrix"></param>
        /// <returns></returns>
        public static Vector3D operator *(Vector3D vector, Matrix3D matrix)
        {
            // The transform is the matrix's own; this operator only forwards to it.
            return matrix.Transform(vector);
        }

        /// <summary>
        /// Multiply - Multiplies a Vector by a Matrix 
        /// </summary>
        /// <param name="vector"></param>
        /// <param name="matrix"></param>
        /// <returns></returns>
        public static Vector3D Multiply(Vector3D vector, Matrix3D matrix)
        {
            return matrix.Transform(vector);
        }

        /// <summary>
        /// Calculates the dot product of two vectors
        /// </summary>
        /// <param name="vector1">first vector</param>
        /// <param name="vector2">second vector</param>
        /// <returns></returns>
        public static double DotProduct(Vector3D vector1, Vector3D vector2)
        {
            // Forwards to the ref overload, which skips copying the structs again.
            return DotProduct(ref vector1, ref vector2);
        }
        
        /// <summary>
        /// Faster <see cref="DotProduct"> variant which passes are references</see>
        /// </summary>
        /// <param name="vector1"></param>
        /// <param name="vector2"></param>
        /// <returns></returns>
        internal static double DotProduct(ref Vector3D vector1, ref Vector3D vector2)
        {
            return (vector1.m_x * vector2.m_x) + (vector1.m_y * vector2.m_y) + (vector1.m_z * vector2.m_z);
        }

        /// <summary>
        /// Returns the cross product two vectors.
        /// </summary>
        /// <param name="vector1">first vector</param>
        /// <param name="vector2">second vector</param>
        /// <returns></returns>
        public static Vector3D CrossProduct(Vector3D vector1, Vector3D vector2)
        {
            Vector3D result;
            // The result is written through an out parameter, so every component is assigned there
            // before it is read.
            CrossProduct(ref vector1, ref vector2, out result);

            return result;
        }

        /// <summary>
        /// Cross Product vector result 
        /// </summary>
        /// <param name="vector1"></param>
        /// <param name="vector2"></param>
        /// <param name="result"></param>
        internal static void CrossProduct(ref Vector3D vector1, ref Vector3D vector2, out Vector3D result)
        {
            // Standard right-handed cross product. X cross Y gives (0, 0, 1).
            result.m_x = (vector1.m_y * vector2.m_z) - (vector1.m_z * vector2.m_y);
            result.m_y = (vector1.m_z * vector2.m_x) - (vector1.m_x * vector2.m_z);
            result.m_z = (vector1.m_x * vector2.m_y) - (vector1.m_y * vector2.m_x);
        }

        /// <summary>
        /// Explicit conversion from Vector3D to Point3D.
        /// </summary>
        /// <param name="vector"></param>
        /// <returns></returns>
        public static explicit operator Point3D(Vector3D vector)
        {
            return new Point3D(vector.m_x, vector.m_y, vector.m_z);
        }

        /// <summary>
        /// The equality operator returns true if and only if the V3 components are numerically equal.
        /// </summary>
        /// <param name="vector1">first vector</param>
        /// <param name="vector2">second vector </param>
        /// <returns></returns>
        public static bool operator ==(Vector3D vector1, Vector3D vector2)
        {
            // Exact floating comparison with no tolerance. NaN components never compare equal
            // here, unlike double.Equals in the static Equals below.
            return ((vector1.X == vector2.X) && (vector1.Y == vector2.Y) && (vector1.Z == vector2.Z));
        }

        /// <summary>
        /// The inequality operator returns true if and only if the components are not numerically equal.
        /// </summary>
        /// <param name="vector1"></param>
        /// <param name="vector2"></param>
        /// <returns></returns>
        public static bool operator !=(Vector3D vector1, Vector3D vector2)
        {
            return !(vector1 == vector2);
        }

        /// <summary>
        /// Returns true if and only if vector1 and vector2 are numerically equal
        /// </summary>
        /// <param name="vector1"></param>
        /// <param name="vector2"></param>
        /// <returns></returns>
        public static bool Equals(Vector3D vector1, Vector3D vector2)
        {
            // double.Equals treats NaN as equal to NaN, so this can disagree with the == operator
            // for NaN components.
            if (vector1.X.Equals(vector2.X))
            {
                if (vector1.Y.Equals(vector2.Y))
                {
                    return vector1.Z.Equals(vector2.Z);
                }
            }
           return false;
        }

        /// <summary>
        /// Equals - Returns true if o is a Vector3D with the same value in each component as this instance
        /// </summary>
        /// <param name="o"></param>
        /// <returns></returns>
        public override bool Equals(object o)
        {
            if (o == null || !(o is Vector3D))
            {
                return false;
            }

            Vector3D value = (Vector3D)o;

            return Equals(this, value);

        }

        /// <summary>
        /// Equals - Returns true if this instance and value have the same value in each component
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public bool Equals(Vector3D value)
        {
            return Equals(this, value);
        }

        /// <summary>
        /// GetHashCode
        /// </summary>
        /// <returns></returns>
        public override int GetHashCode()
        {
            // XOR of the component hashes. Permuted vectors such as (1,2,3) and (3,2,1) hash
            // alike, which is allowed but collides.
            return X.GetHashCode() ^ Y.GetHashCode() ^ Z.GetHashCode();
        }


        #endregion
        #region Public Properties
        public double X
        {
            get { return m_x; }
            set { m_x = value; }
        }
        public double Y
        {
            get { return m_y; }
            set { m_y = value; }
        }

        public double Z
        {
            get { return this.m_z; }
            set { this.m_z = value; }
        }
        #endregion
        #region Public Methods

        /// <summary>
        /// ToString - Convert the Value0, Value1, Value2 to a string separated by a comma like x, y, z
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return string.Format("{0},{1},{2}", this.m_x, this.m_y, this.m_z);

        }

        /// <summary>
        /// VektorRotationVektor - Bringt einen Vektor im 90 Grad senkrecht zur Zeichenebene 
        /// in die zugehörige U Richtung
        /// </summary>
        /// <returns></returns>
        public Vector3D RotationVector()
        {
            double angle = Math.PI / 2;
            // Rotation by 90 degrees about Z. Only X and Y change and Z is kept.
            Matrix3D modMatrix = new Matrix3D(Math.Cos(angle), Math.Sin(angle), 0, 0,    // Horizontal  x-Wert
                                               -Math.Sin(angle), Math.Cos(angle), 0, 0,    // Vertikal    y-Wert
                                                 0, 0, 1, 0,    // Genau von oben gesehen Hoehe 
                                                 0, 0, 0, 1);

            // The vector is applied through Matrix3D.Transform, so the turning direction follows
            // that method's row or column convention.
            Vector3D modVector = this * modMatrix;

            return modVector;
        }

        /// <summary>
        /// Bringt einen Vektor im 90 Grad senkrecht zur Zeichenebene 
        /// in die zugehörige U Richtung als Parameter angle dreht man den Vektor im Bogenmaß
        /// </summary>
        /// <returns></returns>
        public Vector3D RotationVector(double angle)
        {
            //modMatrix muss immer im Bogenmaß angegeben werden

            Matrix3D modMatrix = new Matrix3D(Math.Cos(angle), Math.Sin(angle), 0, 0,    // Horizontal  x-Wert
                                              -Math.Sin(angle), Math.Cos(angle), 0, 0,    // Vertikal    y-Wert
                                                 0, 0, 1, 0,    // Genau von oben gesehen Hoehe 
                                                 0, 0, 0, 1);

           // The angle is in radians. Passing degrees gives a wrong rotation with no error.
           Vector3D modVector = this * modMatrix;

            return modVector;
        }

        public double AngleBetween(Vector3D vector2)
        {
            return AngleBetween(this, vector2);
        }

        internal Vector3D GetNormal()
        {
            // method : Scale by the greatest absolute value.
            // In certain cases(values around 10e152) the DotProduct results in PositiveInfinity.
            // We scale the vector by the largest value in the vector to ensure that we don't get Infinity as a result.

            double scale = Math.Abs(this.m_x);
            double absY = Math.Abs(this.m_y);
            double absZ = Math.Abs(this.m_z);

            if (absY > scale)
            {
                scale = absY;
            }

            if (absZ > scale)
            {
                scale = absZ;
            }

            // If every component is 0 the scale is 0 and the components become NaN.
            this.m_x /= scale;
            this.m_y /= scale;
            this.m_z /= scale;

            double tempLength = Math.Sqrt((this.m_x * this.m_x) + (this.m_y * this.m_y) + (this.m_z * this.m_z));
            // The divisor is the length after scaling, so the result is the unit vector. For (6,
            // 8, 0) scaled to (0.75, 1, 0) the length is 1.25, giving (0.6, 0.8, 0).
            return this / tempLength;
        }
        #endregion
        #region member data
        internal double m_x;
        internal double m_y;
        internal double m_z;
        #endregion
    };
}
