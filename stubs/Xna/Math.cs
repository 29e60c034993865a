// A stand-in for XNA 3.1's maths types: only the members that the saver uses, doing the real
// work. Matrix hands on to System.Numerics.Matrix4x4, which keeps XNA's row-vector convention.
namespace Microsoft.Xna.Framework {

	using System;
	using System.Numerics;

	public struct Vector2 {
		public static readonly Vector2 Zero = new Vector2(0, 0);

		public float X;
		public float Y;

		public Vector2(float x, float y) {
			X = x;
			Y = y;
		}
	}

	public struct Vector3 {
		public static readonly Vector3 Zero = new Vector3(0, 0, 0);
		public static readonly Vector3 UnitY = new Vector3(0, 1, 0);
		public static readonly Vector3 Up = new Vector3(0, 1, 0);
		public static readonly Vector3 Forward = new Vector3(0, 0, -1);
		public static readonly Vector3 Backward = new Vector3(0, 0, 1);

		public float X;
		public float Y;
		public float Z;

		public Vector3(float x, float y, float z) {
			X = x;
			Y = y;
			Z = z;
		}

		internal Vector3(System.Numerics.Vector3 vector) : this(vector.X, vector.Y, vector.Z) {
		}

		internal System.Numerics.Vector3 ToNumerics() {
			return new System.Numerics.Vector3(X, Y, Z);
		}

		public static float Distance(Vector3 value1, Vector3 value2) {
			return System.Numerics.Vector3.Distance(value1.ToNumerics(), value2.ToNumerics());
		}

		public static Vector3 Transform(Vector3 position, Matrix matrix) {
			return new Vector3(System.Numerics.Vector3.Transform(position.ToNumerics(), matrix.value));
		}

		public static Vector3 operator +(Vector3 value1, Vector3 value2) {
			return new Vector3(value1.X + value2.X, value1.Y + value2.Y, value1.Z + value2.Z);
		}

		public static Vector3 operator *(float scaleFactor, Vector3 value) {
			return new Vector3(value.X * scaleFactor, value.Y * scaleFactor, value.Z * scaleFactor);
		}
	}

	public struct Matrix {
		internal Matrix4x4 value;

		private Matrix(Matrix4x4 value) {
			this.value = value;
		}

		public static Matrix Identity {
			get { return new Matrix(Matrix4x4.Identity); }
		}

		public static Matrix CreateScale(float scale) {
			return new Matrix(Matrix4x4.CreateScale(scale));
		}

		public static Matrix CreateTranslation(Vector3 position) {
			return new Matrix(Matrix4x4.CreateTranslation(position.ToNumerics()));
		}

		public static Matrix CreateTranslation(float x, float y, float z) {
			return new Matrix(Matrix4x4.CreateTranslation(x, y, z));
		}

		public static Matrix CreateRotationY(float radians) {
			return new Matrix(Matrix4x4.CreateRotationY(radians));
		}

		public static Matrix CreateFromYawPitchRoll(float yaw, float pitch, float roll) {
			return new Matrix(Matrix4x4.CreateFromYawPitchRoll(yaw, pitch, roll));
		}

		public static Matrix CreateLookAt(Vector3 cameraPosition, Vector3 cameraTarget, Vector3 cameraUpVector) {
			return new Matrix(Matrix4x4.CreateLookAt(cameraPosition.ToNumerics(), cameraTarget.ToNumerics(), cameraUpVector.ToNumerics()));
		}

		/// <summary>
		/// Throws ArgumentOutOfRangeException unless 0 &lt; near &lt; far and the field of view lies in (0, π).
		/// </summary>
		public static Matrix CreatePerspectiveFieldOfView(float fieldOfView, float aspectRatio, float nearPlaneDistance, float farPlaneDistance) {
			return new Matrix(Matrix4x4.CreatePerspectiveFieldOfView(fieldOfView, aspectRatio, nearPlaneDistance, farPlaneDistance));
		}

		public static Matrix operator *(Matrix matrix1, Matrix matrix2) {
			return new Matrix(matrix1.value * matrix2.value);
		}
	}

	public static class MathHelper {
		public const float PiOver2 = (float)(Math.PI / 2.0);

		public static float ToRadians(float degrees) {
			return (float)(degrees * Math.PI / 180.0);
		}
	}

	/// <summary>
	/// The named colours take their values from System.Drawing, which has the same ones.
	/// </summary>
	public struct Color {
		public byte R;
		public byte G;
		public byte B;
		public byte A;

		public Color(float r, float g, float b) {
			R = ToByte(r);
			G = ToByte(g);
			B = ToByte(b);
			A = 255;
		}

		private static byte ToByte(float value) {
			return (byte)Math.Round(Math.Max(0f, Math.Min(1f, value)) * 255f);
		}

		private static Color Named(System.Drawing.Color color) {
			return new Color { R = color.R, G = color.G, B = color.B, A = color.A };
		}

		internal System.Drawing.Color ToDrawing() {
			return System.Drawing.Color.FromArgb(A, R, G, B);
		}

		public static Color Black { get { return Named(System.Drawing.Color.Black); } }
		public static Color Blue { get { return Named(System.Drawing.Color.Blue); } }
		public static Color Green { get { return Named(System.Drawing.Color.Green); } }
		public static Color LightBlue { get { return Named(System.Drawing.Color.LightBlue); } }
		public static Color LightGray { get { return Named(System.Drawing.Color.LightGray); } }
		public static Color LightGreen { get { return Named(System.Drawing.Color.LightGreen); } }
		public static Color MidnightBlue { get { return Named(System.Drawing.Color.MidnightBlue); } }
		public static Color Orange { get { return Named(System.Drawing.Color.Orange); } }
		public static Color Red { get { return Named(System.Drawing.Color.Red); } }
		public static Color SlateGray { get { return Named(System.Drawing.Color.SlateGray); } }
	}
}
