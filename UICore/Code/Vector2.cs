/*
 * A small mutable 2D float vector with reference semantics. The operators return new instances,
 * while normalize changes the instance in place.
 */
using System;

namespace UICore.Code
{
	internal class Vector2
	{
		public float x;
		public float y;

		public Vector2()
		{
            x = 0.0f;
            y = 0.0f;
		}

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static Vector2 operator -(Vector2 v)
        {
            return new Vector2(-v.x, -v.y);
        }

        public static Vector2 operator -(Vector2 lhs, Vector2 rhs)
        {
            return new Vector2(lhs.x - rhs.x, lhs.y - rhs.y);
        }

        public static Vector2 operator +(Vector2 lhs, Vector2 rhs)
        {
            return new Vector2(lhs.x + rhs.x, lhs.y + rhs.y);
        }

        private float length_squared()
        {
            return x * x + y * y;
        }

        /// <summary>
        /// Computes the square root of length_squared; it is used only by normalize.
        /// </summary>
        private float length()
        {
            return (float)Math.Sqrt(length_squared());
        }

        /// <summary>
        /// Scales this instance in place, so every holder of the reference sees the change. A zero
        /// vector stays zero.
        /// </summary>
        public void normalize()
        {
            float len = length();
            // Guards against dividing by zero, which would otherwise give NaN components.
            if (len == 0.0f)
                return;
            x /= len;
            y /= len;
        }   
	}
}
