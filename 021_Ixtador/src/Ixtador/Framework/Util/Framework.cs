/*
 * Geometry and numeric helpers: a complex value type, polynomial root finding, angle and value
 * range tests, tolerance comparisons, cross products, a trigonometric solver and small statistics.
 * FindRoot drops leading zero coefficients through GetDegree and TrimCoefficients. FindRoots then
 * calls SolvePolynomial, which picks a closed form for degrees one to three or hands higher
 * degrees to PolynomialRootFinder, and packs the parallel real and imaginary arrays into
 * ComplexNumber values. The two builders in namespace A resolve a type and a method or constructor
 * from metadata tokens of the executing assembly's first module. They then fill that type's
 * non-public static fields with delegates that forward to the resolved member.
 */
using System;
using System.Reflection;
using System.Reflection.Emit;
using A;
using Ixtador.Framework.Shapes;

namespace Ixtador.Framework.Util
{
	/// <summary>
	/// Mutable value type with no validation; its default value has both parts zero.
	/// </summary>
	public struct ComplexNumber
	{
		private double realNumber;
		private double imaginaryNumber;
		public double RealNumber
		{
			get
			{
				return this.realNumber;
			}
			set
			{
				this.realNumber = value;
			}
		}
		public double ImaginaryNumber
		{
			get
			{
				return this.imaginaryNumber;
			}
			set
			{
				this.imaginaryNumber = value;
			}
		}

		/// <summary>
		/// Static readers that take the number by reference and only read the matching property.
		/// </summary>
		public static double GetRe(ref ComplexNumber number) { return number.RealNumber; }

		public static double GetIm(ref ComplexNumber number) { return number.ImaginaryNumber; }
	}
}
namespace A
{
	internal class MethodDelegateBuilder
	{
		/// <summary>
		/// Resolved once per type load; every token given to FillDelegateFields is resolved against
		/// this module, so tokens must come from it.
		/// </summary>
		private static readonly ModuleHandle moduleHandle = Assembly.GetExecutingAssembly().GetModules()[0].ModuleHandle;

		/// <summary>
		/// Resolution failures propagate to the caller, but binding failures are caught per field,
		/// so a field that cannot be bound stays as it was and the loop moves on to the next field.
		/// </summary>
		public static void FillDelegateFields(int typeToken, int methodToken, int genericTypeToken)
		{
			Type typeFromHandle;
			MethodInfo methodInfo;
			try
			{
				ModuleHandle handle = MethodDelegateBuilder.moduleHandle;
				typeFromHandle = Type.GetTypeFromHandle(handle.ResolveTypeHandle(typeToken));
				// 16777215 selects the plain method lookup; any other value is resolved as a type
				// handle and passed as the declaring-type context, which a method on a generic
				// type needs.
				if(genericTypeToken == 16777215)
				{
					ModuleHandle handle2 = MethodDelegateBuilder.moduleHandle;
					methodInfo = (MethodInfo)MethodBase.GetMethodFromHandle(handle2.ResolveMethodHandle(methodToken));
				}
				else
				{
					ModuleHandle handle3 = MethodDelegateBuilder.moduleHandle;
					methodInfo = (MethodInfo)MethodBase.GetMethodFromHandle(handle3.ResolveMethodHandle(methodToken), MethodDelegateBuilder.moduleHandle.ResolveTypeHandle(genericTypeToken));
				}
			}
			catch(Exception)
			{
				throw;
			}
			// Only non-public static fields are filled; public and instance fields are left alone,
			// and SetValue later passes a null target.
			FieldInfo[] fields = typeFromHandle.GetFields(BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.GetField);
			for(int i = 0; i < fields.Length; i++)
			{
				FieldInfo fieldInfo = fields[i];
				try
				{
					Delegate value;
					if(methodInfo.IsStatic)
					{
						// A static method binds directly to the field's delegate type; a signature
						// mismatch throws and is swallowed below.
						value = Delegate.CreateDelegate(fieldInfo.FieldType, methodInfo);
					}
					else
					{
						ParameterInfo[] parameters = methodInfo.GetParameters();
						// The wrapper's first parameter carries the receiver, so an instance
						// method int F(string s) gets a wrapper taking (object, string) and num
						// becomes 2.
						int num = parameters.Length + 1; //Include this pointer.
						Type[] array = new Type[num];
						if(methodInfo.DeclaringType.IsValueType)
						{
							// A value-type receiver is passed as a managed reference, which is the
							// form a call to a value-type instance method expects for its
							// receiver.
							array[0] = methodInfo.DeclaringType.MakeByRefType();
						}
						else
						{
							array[0] = typeof(object); //this pointer, the method may be running in a derived type
						}
						for(int j = 1; j < num; j++)
						{
							array[j] = parameters[j - 1].ParameterType;
						}
						// Owning the dynamic method by the resolved type and skipping visibility
						// checks lets the emitted IL call members that are not otherwise
						// accessible.
						DynamicMethod dynamicMethod = new DynamicMethod(string.Empty, methodInfo.ReturnType, array, typeFromHandle, true);
						ILGenerator ilgenerator = dynamicMethod.GetILGenerator();
						// Arguments are pushed in order, receiver first; with num 6 this emits
						// Ldarg_0 through Ldarg_3, then Ldarg_S for indexes 4 and 5.
						ilgenerator.Emit(OpCodes.Ldarg_0);
						if(num > 1)
						{
							ilgenerator.Emit(OpCodes.Ldarg_1);
						}
						if(num > 2)
						{
							ilgenerator.Emit(OpCodes.Ldarg_2);
						}
						if(num > 3)
						{
							ilgenerator.Emit(OpCodes.Ldarg_3);
						}
						if(num > 4)
						{
							for(int j = 4; j < num; j++)
							{
								ilgenerator.Emit(OpCodes.Ldarg_S, j);
							}
						}
						// The opcode follows the field, not the method: a protected internal field
						// gets callvirt, which dispatches to an override, and any other field gets
						// call, which binds the exact method.
						ilgenerator.Emit(fieldInfo.IsFamilyOrAssembly ? OpCodes.Callvirt : OpCodes.Call, methodInfo);
						ilgenerator.Emit(OpCodes.Ret);
						value = dynamicMethod.CreateDelegate(typeFromHandle);
					}
					fieldInfo.SetValue(null, value);
				}
				catch
				{
				}
			}
		}
	}
	/// <summary>
	/// Same scheme as MethodDelegateBuilder, but each delegate constructs an instance through the resolved constructor
	/// instead of calling a method.
	/// </summary>
	internal class ConstructorDelegateBuilder
	{
		/// <summary>
		/// Same module as in MethodDelegateBuilder; constructor tokens must belong to it.
		/// </summary>
		private static readonly ModuleHandle moduleHandle = Assembly.GetExecutingAssembly().GetModules()[0].ModuleHandle;

		/// <summary>
		/// Each wrapper takes exactly the constructor's parameters and returns its declaring type;
		/// as with methods, resolution errors propagate while per-field errors are swallowed.
		/// </summary>
		public static void FillDelegateFields(int typeToken, int constructorToken, int genericTypeToken)
		{
			Type typeFromHandle;
			ConstructorInfo constructorInfo;
			try
			{
				ModuleHandle handle = ConstructorDelegateBuilder.moduleHandle;
				typeFromHandle = Type.GetTypeFromHandle(handle.ResolveTypeHandle(typeToken));
				if(genericTypeToken == 16777215)
				{
					ModuleHandle handle2 = ConstructorDelegateBuilder.moduleHandle;
					constructorInfo = (ConstructorInfo)MethodBase.GetMethodFromHandle(handle2.ResolveMethodHandle(constructorToken));
				}
				else
				{
					ModuleHandle handle3 = ConstructorDelegateBuilder.moduleHandle;
					constructorInfo = (ConstructorInfo)MethodBase.GetMethodFromHandle(handle3.ResolveMethodHandle(constructorToken), ConstructorDelegateBuilder.moduleHandle.ResolveTypeHandle(genericTypeToken));
				}
			}
			catch(Exception)
			{
				throw;
			}
			FieldInfo[] fields = typeFromHandle.GetFields(BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.GetField);
			for(int i = 0; i < fields.Length; i++)
			{
				FieldInfo fieldInfo = fields[i];
				try
				{
					ParameterInfo[] parameters = constructorInfo.GetParameters();
					// No receiver here, so arguments start at index 0 and a parameterless
					// constructor emits no loads at all.
					int num = parameters.Length;
					Type[] array = new Type[num];
					for(int j = 0; j < num; j++)
					{
						array[j] = parameters[j].ParameterType;
					}
					DynamicMethod dynamicMethod = new DynamicMethod(string.Empty, constructorInfo.DeclaringType, array, typeFromHandle, true);
					ILGenerator ilgenerator = dynamicMethod.GetILGenerator();
					if(num > 0)
					{
						ilgenerator.Emit(OpCodes.Ldarg_0);
					}
					if(num > 1)
					{
						ilgenerator.Emit(OpCodes.Ldarg_1);
					}
					if(num > 2)
					{
						ilgenerator.Emit(OpCodes.Ldarg_2);
					}
					if(num > 3)
					{
						ilgenerator.Emit(OpCodes.Ldarg_3);
					}
					if(num > 4)
					{
						for(int j = 4; j < num; j++)
						{
							ilgenerator.Emit(OpCodes.Ldarg_S, j);
						}
					}
					// Newobj allocates the object, runs the constructor with the pushed arguments
					// and leaves the new instance on the stack for Ret.
					ilgenerator.Emit(OpCodes.Newobj, constructorInfo);
					ilgenerator.Emit(OpCodes.Ret);
					Delegate value = dynamicMethod.CreateDelegate(typeFromHandle);
					fieldInfo.SetValue(null, value);
				}
				catch
				{
				}
			}
		}
	}
}
namespace Ixtador.Framework.Util
{
	public sealed class MathUtil
	{
		/// <summary>
		/// Private constructor: the class is used only through its static members.
		/// </summary>
		private MathUtil()
		{
		}

		/// <summary>
		/// Coefficients run highest power first as a, b, c, matching TrimCoefficients; for any
		/// degree other than 2 the method returns zero-filled arrays of that length.
		/// </summary>
		private static void SolveQuadratic(double[] coefficients, int degree, out double[] realParts, out double[] imaginaryParts)
		{
			realParts = new double[degree];
			imaginaryParts = new double[degree];
			if(degree == 2)
			{
				double a = coefficients[0];
				double b = coefficients[1];
				double c = coefficients[2];
				double d = b * b - 4.0 * a * c;
				// Only a discriminant above 1E-05 gives two real roots; for x² − 3x + 2, d = 9 − 8
				// = 1, so the roots are (3 ± TP.A(1)) / 2.
				if(d > 1E-05)
				{
					realParts[0] = (-b + TP.A(d)) / (2.0 * a);
					realParts[1] = (-b - TP.A(d)) / (2.0 * a);
					imaginaryParts[0] = 0.0;
					imaginaryParts[1] = 0.0;
					return;
				}
				// For x² + 1, d = −4 becomes 4: both real parts are 0 and the imaginary parts are
				// ±TP.A(4) / 2, a conjugate pair.
				d = -d;
				realParts[0] = -b / (2.0 * a);
				realParts[1] = -b / (2.0 * a);
				imaginaryParts[0] = TP.A(d) / (2.0 * a);
				imaginaryParts[1] = -TP.A(d) / (2.0 * a);
			}
		}

		/// <summary>
		/// Coefficients run a, b, c, d from the highest power; p and q reduce the cubic and their
		/// discriminant p³ + q² picks the branch.
		/// </summary>
		private static void SolveCubic(double[] coefficients, int degree, out double[] realParts, out double[] imaginaryParts)
		{
			realParts = new double[degree];
			imaginaryParts = new double[degree];
			if(degree == 3)
			{
				double s, t;
				double a = coefficients[0];
				double b = coefficients[1];
				double c = coefficients[2];
				double d = coefficients[3];
				double p = (3.0 * a * c - b * b) / (9.0 * a * a);
				double q = (4.5 * a * b * c - 13.5 * a * a * d - b * b * b) / (27.0 * a * a * a);
				double discriminant = p * p * p + q * q;
				// Here one root is real at index 0 and indexes 1 and 2 share a real part with
				// opposite imaginary parts; x³ − 1 gives p = 0, q = 13.5 / 27 = 0.5 and
				// discriminant 0.25.
				if(discriminant >= 0.0)
				{
					// The sign is split off so IQ.A always receives a non-negative base; a
					// negative sum is restored by negating s afterwards, and t is handled the same
					// way.
					if(q + TP.A(discriminant) > 0.0)
					{
						s = IQ.A(q + TP.A(discriminant), 0.333333343267441);
					}
					else
					{
						s = IQ.A(-(q + TP.A(discriminant)), 0.333333343267441);
						s = -s;
					}
					if(q - TP.A(discriminant) > 0.0)
					{
						t = IQ.A(q - TP.A(discriminant), 0.333333343267441);
					}
					else
					{
						t = IQ.A(-(q - TP.A(discriminant)), 0.333333343267441);
						t = -t;
					}
					realParts[0] = s + t - b / (3.0 * a);
					realParts[1] = -(s + t) / 2.0 - b / (3.0 * a);
					realParts[2] = -(s + t) / 2.0 - b / (3.0 * a);
					imaginaryParts[0] = 0.0;
					imaginaryParts[1] = TP.A(3.0) * (s - t) / 2.0;
					imaginaryParts[2] = -TP.A(3.0) * (s - t) / 2.0;
					return;
				}
				// A negative discriminant yields three real roots with zero imaginary parts; x³ −
				// x gives p = −1/3, q = 0 and discriminant −1/27, so radius is TP.A(1/27).
				double radius = TP.A(q * q - discriminant);
				double phi = UP.A(q / radius);
				double rootRadius = IQ.A(radius, 0.333333343267441);
				double third = phi / 3.0;
				double real1 = rootRadius * DK.A(third);
				double imaginary1 = rootRadius * BK.A(third);
				double real2 = rootRadius * DK.A(-third);
				double imaginary2 = rootRadius * BK.A(-third);
				realParts[0] = real1 + real2 - b / (3.0 * a);
				realParts[1] = -(real1 + real2) / 2.0 - b / (3.0 * a) - TP.A(3.0) * (imaginary1 - imaginary2) / 2.0;
				realParts[2] = -(real1 + real2) / 2.0 - b / (3.0 * a) + TP.A(3.0) * (imaginary1 - imaginary2) / 2.0;
				imaginaryParts[0] = 0.0;
				imaginaryParts[1] = 0.0;
				imaginaryParts[2] = 0.0;
			}
		}

		/// <summary>
		/// Returns one ComplexNumber per degree; the i-th entries of both arrays go into roots[i]
		/// by reference through AW.A and ZV.A.
		/// </summary>
		private static ComplexNumber[] FindRoots(double[] coefficients, int degree)
		{
			double[] realParts;
			double[] imaginaryParts;
			MathUtil.SolvePolynomial(coefficients, degree, out realParts, out imaginaryParts);
			ComplexNumber[] roots = new ComplexNumber[degree];
			for(int i = 0; i < degree; i++)
			{
				AW.A(ref roots[i], realParts[i]);
				ZV.A(ref roots[i], imaginaryParts[i]);
			}
			return roots;
		}

		/// <summary>
		/// Degree 0 returns empty arrays; a degree beyond ID.A(8032) returns zero-filled arrays of
		/// length degree.
		/// </summary>
		private static void SolvePolynomial(double[] coefficients, int degree, out double[] realParts, out double[] imaginaryParts)
		{
			realParts = new double[degree];
			imaginaryParts = new double[degree];
			if(degree == 0)
			{
				return;
			}
			if(degree == 1)
			{
				realParts = new double[degree];
				imaginaryParts = new double[degree];
				// Solves a0·x + a1 = 0, so 2x + 4 gives −4 / 2 = −2, with the imaginary part left
				// at 0.
				realParts[0] = -coefficients[1] / coefficients[0];
				return;
			}
			if(degree == 2)
			{
				MathUtil.SolveQuadratic(coefficients, degree, out realParts, out imaginaryParts);
				return;
			}
			if(degree == 3)
			{
				MathUtil.SolveCubic(coefficients, degree, out realParts, out imaginaryParts);
				return;
			}
			if(degree <= ID.A(8032))
			{
				global::A.PolynomialRootFinder.FindRoots(coefficients, degree, out realParts, out imaginaryParts);
			}
		}

		/// <summary>
		/// Counts leading zeros, highest power first, but never the last entry: {0, 0, 1, 2} gives
		/// degree 1, all zeros give degree 0 and an empty array gives −1.
		/// </summary>
		private static int GetDegree(double[] coefficients)
		{
			int num = 0;
			int num2 = coefficients.Length - 1;
			while(num < num2 && coefficients[num] == 0.0)
			{
				num++;
			}
			num2 -= num;
			return num2;
		}

		/// <summary>
		/// Same count as the double overload with the bound tested inside the loop; an empty array
		/// throws IndexOutOfRangeException on the first read.
		/// </summary>
		private static int GetDegree(float[] coefficients)
		{
			int num = 0;
			int num2 = coefficients.Length - 1;
			while(coefficients[num] == 0f)
			{
				if(num >= num2)
				{
					break;
				}
				num++;
			}
			num2 -= num;
			return num2;
		}

		/// <summary>
		/// Keeps the last degree + 1 entries, which drops the leading zeros: {0, 0, 1, 2} with
		/// degree 1 starts at index 2 and yields {1, 2}.
		/// </summary>
		private static double[] TrimCoefficients(double[] coefficients, int degree)
		{
			double[] array = new double[degree + 1];
			int num = coefficients.Length - 1 - degree;
			for(int i = 0; i <= degree; i++)
			{
				array[i] = coefficients[num + i];
			}
			return array;
		}

		/// <summary>
		/// Same slice as the double overload, widening each float to double.
		/// </summary>
		private static double[] TrimCoefficients(float[] coefficients, int degree)
		{
			double[] array = new double[degree + 1];
			int num = coefficients.Length - 1 - degree;
			for(int i = 0; i <= degree; i++)
			{
				array[i] = coefficients[num + i];
			}
			return array;
		}

		/// <summary>
		/// A zero sweep counts every angle as inside; otherwise theta is moved by whole turns next
		/// to startAngle and only the far end is strict, so theta equal to startAngle is inside.
		/// </summary>
		public static bool AngleInsideRange(float theta, float startAngle, float sweepAngle)
		{
			float num = 6.28318548f;
			if(sweepAngle == 0f)
			{
				return true;
			}
			if(sweepAngle > 0f)
			{
				// With start 0 and sweep π/2, theta 7 drops to about 0.717 and is inside, while
				// −0.1 rises to about 6.18 and is outside.
				while(theta > startAngle + num)
				{
					theta -= num;
				}
				while(theta < startAngle)
				{
					theta += num;
				}
				return theta < startAngle + sweepAngle;
			}
			// A negative sweep mirrors this: theta is moved into the turn at or below startAngle
			// and must stay strictly above startAngle + sweepAngle.
			while(theta < startAngle - num)
			{
				theta += num;
			}
			while(theta > startAngle)
			{
				theta -= num;
			}
			return theta > startAngle + sweepAngle;
		}

		/// <summary>
		/// Same rules as the float overload, in double precision.
		/// </summary>
		public static bool AngleInsideRange(double theta, double startAngle, double sweepAngle)
		{
			double num = 6.283185307179586;
			if(sweepAngle == 0.0)
			{
				return true;
			}
			if(sweepAngle > 0.0)
			{
				while(theta > startAngle + num)
				{
					theta -= num;
				}
				while(theta < startAngle)
				{
					theta += num;
				}
				return theta < startAngle + sweepAngle;
			}
			while(theta < startAngle - num)
			{
				theta += num;
			}
			while(theta > startAngle)
			{
				theta -= num;
			}
			return theta > startAngle + sweepAngle;
		}

		/// <summary>
		/// The bounds may come in either order and both are excluded: (5, 10, 1) is true, (1, 1,
		/// 10) is false.
		/// </summary>
		public static bool ValueInsideRange(float valueToCheck, float value1, float value2)
		{
			float num = value1;
			float num2 = value2;
			if(value1 > value2)
			{
				float num3 = num2;
				num2 = num;
				num = num3;
			}
			return valueToCheck > num && valueToCheck < num2;
		}

		public static bool ValueInsideRange(double valueToCheck, double value1, double value2)
		{
			double num = value1;
			double num2 = value2;
			if(value1 > value2)
			{
				double num3 = num2;
				num2 = num;
				num = num3;
			}
			return valueToCheck > num && valueToCheck < num2;
		}

		public static bool ValueInsideRange(int valueToCheck, int value1, int value2)
		{
			int num = value1;
			int num2 = value2;
			if(value1 > value2)
			{
				int num3 = num2;
				num2 = num;
				num = num3;
			}
			return valueToCheck > num && valueToCheck < num2;
		}

		/// <summary>
		/// Both bounds are included, so (1, 10, 1) is true.
		/// </summary>
		public static bool ValueOnOrInsideRange(float valueToCheck, float value1, float value2)
		{
			float num = value1;
			float num2 = value2;
			if(value1 > value2)
			{
				float num3 = num2;
				num2 = num;
				num = num3;
			}
			return valueToCheck >= num && valueToCheck <= num2;
		}

		public static bool ValueOnOrInsideRange(double valueToCheck, double value1, double value2)
		{
			double num = value1;
			double num2 = value2;
			if(value1 > value2)
			{
				double num3 = num2;
				num2 = num;
				num = num3;
			}
			return valueToCheck >= num && valueToCheck <= num2;
		}

		public static bool ValueOnOrInsideRange(int valueToCheck, int value1, int value2)
		{
			int num = value1;
			int num2 = value2;
			if(value1 > value2)
			{
				int num3 = num2;
				num2 = num;
				num = num3;
			}
			return valueToCheck >= num && valueToCheck <= num2;
		}

		/// <summary>
		/// Like AngleInsideRange with the far end included, but a zero sweep matches only theta
		/// exactly equal to startAngle, with no wrapping, so startAngle + 2π does not match.
		/// </summary>
		public static bool AngleOnOrInsideRange(float theta, float startAngle, float sweepAngle)
		{
			float num = 6.28318548f;
			if(sweepAngle == 0f)
			{
				return startAngle == theta;
			}
			if(sweepAngle > 0f)
			{
				while(theta > startAngle + num)
				{
					theta -= num;
				}
				while(theta < startAngle)
				{
					theta += num;
				}
				return theta <= startAngle + sweepAngle;
			}
			while(theta < startAngle - num)
			{
				theta += num;
			}
			while(theta > startAngle)
			{
				theta -= num;
			}
			return theta >= startAngle + sweepAngle;
		}

		public static bool AngleOnOrInsideRange(double theta, double startAngle, double sweepAngle)
		{
			double num = 6.283185307179586;
			if(sweepAngle == 0.0)
			{
				return startAngle == theta;
			}
			if(sweepAngle > 0.0)
			{
				while(theta > startAngle + num)
				{
					theta -= num;
				}
				while(theta < startAngle)
				{
					theta += num;
				}
				return theta <= startAngle + sweepAngle;
			}
			while(theta < startAngle - num)
			{
				theta += num;
			}
			while(theta > startAngle)
			{
				theta -= num;
			}
			return theta >= startAngle + sweepAngle;
		}

		/// <summary>
		/// Both ends are widened by tolerance and normalization is anchored at startAngle −
		/// tolerance, so an angle just before the start still counts; a zero sweep accepts
		/// startAngle ± tolerance without wrapping.
		/// </summary>
		public static bool AngleOnOrInsideRange(float theta, float startAngle, float sweepAngle, float tolerance)
		{
			float num = 6.28318548f;
			if(sweepAngle == 0f)
			{
				return startAngle - tolerance <= theta && startAngle + tolerance >= theta;
			}
			if(sweepAngle > 0f)
			{
				while(theta > startAngle - tolerance + num)
				{
					theta -= num;
				}
				while(theta < startAngle - tolerance)
				{
					theta += num;
				}
				return theta <= startAngle + sweepAngle + tolerance;
			}
			while(theta < startAngle + tolerance - num)
			{
				theta += num;
			}
			while(theta > startAngle + tolerance)
			{
				theta -= num;
			}
			return theta >= startAngle + sweepAngle - tolerance;
		}

		/// <summary>
		/// Same rules as the float tolerance overload, in double precision.
		/// </summary>
		public static bool AngleOnOrInsideRange(double theta, double startAngle, double sweepAngle, double tolerance)
		{
			double num = 6.283185307179586;
			if(sweepAngle == 0.0)
			{
				return startAngle - tolerance <= theta && startAngle + tolerance >= theta;
			}
			if(sweepAngle > 0.0)
			{
				while(theta > startAngle - tolerance + num)
				{
					theta -= num;
				}
				while(theta < startAngle - tolerance)
				{
					theta += num;
				}
				return theta <= startAngle + sweepAngle + tolerance;
			}
			while(theta < startAngle + tolerance - num)
			{
				theta += num;
			}
			while(theta > startAngle + tolerance)
			{
				theta -= num;
			}
			return theta >= startAngle + sweepAngle - tolerance;
		}

		public static bool FloatEq(float value1, float value2, float tolerance)
		{
			// The product equals diff² − tolerance², so the test is |value1 − value2| ≤
			// |tolerance| whatever sign tolerance has: 1.0 and 1.05 with 0.1 give −0.15 · 0.05 <
			// 0, true.
			return (value1 - value2 - tolerance) * (value1 - value2 + tolerance) <= 0f;
		}

		/// <summary>
		/// Sets the number of decimal digits a number format writes.
		/// </summary>
		public static void SetupNumberFormatInformation(System.Globalization.NumberFormatInfo numberFormat, int accuracy)
		{
			// NumberDecimalDigits throws ArgumentOutOfRangeException outside 0 to 99 and
			// InvalidOperationException on a read-only format.
			numberFormat.NumberDecimalDigits = accuracy;
		}

		/// <summary>
		/// Same test as FloatEq in double precision.
		/// </summary>
		public static bool DoubleEq(double value1, double value2, double tolerance)
		{
			return (value1 - value2 - tolerance) * (value1 - value2 + tolerance) <= 0.0;
		}

		/// <summary>
		/// After testing the angles as given, angle1 moves by whole turns toward angle2 and GQ.A is
		/// tested after each step, stopping once angle1 passes angle2.
		/// </summary>
		public static bool AngleEq(float angle1, float angle2, float tolerance)
		{
			if(GQ.A(angle1, angle2, tolerance))
			{
				return true;
			}
			if(angle1 < angle2)
			{
				while(angle1 < angle2)
				{
					angle1 += 6.28318548f;
					if(GQ.A(angle1, angle2, tolerance))
					{
						return true;
					}
				}
				return false;
			}
			while(angle1 > angle2)
			{
				angle1 -= 6.28318548f;
				if(GQ.A(angle1, angle2, tolerance))
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// startAngle is raised to non-negative and endAngle is raised until it is not below it:
		/// start −π/2 becomes about 4.712, end 0 becomes about 6.283, giving about 1.571. An end
		/// already more than a turn above start is not reduced.
		/// </summary>
		public static float AngleDifferenceCCW(float startAngle, float endAngle)
		{
			while(startAngle < 0f)
			{
				startAngle += 6.28318548f;
			}
			while(endAngle < startAngle)
			{
				endAngle += 6.28318548f;
			}
			return endAngle - startAngle;
		}

		/// <summary>
		/// {0, 1, −3, 2} gives degree 2, is trimmed to {1, −3, 2} and is solved as a quadratic, so
		/// the array length sets the highest possible degree.
		/// </summary>
		public static ComplexNumber[] FindRoot(float[] coefficientArray)
		{
			int degree = MathUtil.GetDegree(coefficientArray);
			double[] coefficients = MathUtil.TrimCoefficients(coefficientArray, degree);
			return MathUtil.FindRoots(coefficients, degree);
		}

		public static ComplexNumber[] FindRoot(double[] coefficientArray)
		{
			int degree = MathUtil.GetDegree(coefficientArray);
			double[] coefficients = MathUtil.TrimCoefficients(coefficientArray, degree);
			return MathUtil.FindRoots(coefficients, degree);
		}

		/// <summary>
		/// Negative angles gain whole turns and the remainder strips extra turns: −7 becomes about
		/// 5.566 and 7 becomes about 0.717.
		/// </summary>
		public static float GetAngleInZeroTo2PI(float angle)
		{
			while(angle < 0f)
			{
				angle += 6.28318548f;
			}
			return angle % 6.28318548f;
		}

		public static double GetAngleInZeroTo2PI(double angle)
		{
			while(angle < 0.0)
			{
				angle += 6.283185307179586;
			}
			return angle % 6.283185307179586;
		}

		/// <summary>
		/// The angle is made non-negative and then loses turns while it exceeds π: 4 becomes about
		/// −2.283. The remainder is taken in double and narrowed back to float.
		/// </summary>
		public static float GetAngleInMinusPIToPlusPI(float angle)
		{
			while(angle < 0f)
			{
				angle += 6.28318548f;
			}
			while(angle > 3.14159274f)
			{
				angle -= 6.28318548f;
			}
			return (float)(angle % 6.283185307179586);
		}

		/// <summary>
		/// The first vector runs from vector1StartPoint to commonPoint and the second from
		/// commonPoint to vector2EndPoint; differences (1, 0) and (0, 1) give 1 and swapping them
		/// gives −1, so the sign tells the turn direction.
		/// </summary>
		public static float CrossProduct(IxtadorPoint vector1StartPoint, IxtadorPoint commonPoint, IxtadorPoint vector2EndPoint)
		{
			float dx1 = FI.A(commonPoint) - FI.A(vector1StartPoint);
			float dy1 = DI.A(commonPoint) - DI.A(vector1StartPoint);
			float dx2 = FI.A(vector2EndPoint) - FI.A(commonPoint);
			float dy2 = DI.A(vector2EndPoint) - DI.A(commonPoint);
			return dx1 * dy2 - dy1 * dx2;
		}

		/// <summary>
		/// Same product for two independent vectors, each taken from its own start to its own end
		/// point.
		/// </summary>
		public static float CrossProduct(IxtadorPoint vector1StartPoint, IxtadorPoint vector1EndPoint, IxtadorPoint vector2StartPoint, IxtadorPoint vector2EndPoint)
		{
			float dx1 = FI.A(vector1EndPoint) - FI.A(vector1StartPoint);
			float dy1 = DI.A(vector1EndPoint) - DI.A(vector1StartPoint);
			float dx2 = FI.A(vector2EndPoint) - FI.A(vector2StartPoint);
			float dy2 = DI.A(vector2EndPoint) - DI.A(vector2StartPoint);
			return dx1 * dy2 - dy1 * dx2;
		}

		/// <summary>
		/// Succeeds only when cos² + sin² coefficients strictly exceed constant²; equality or less
		/// returns false with both outputs 0. The sums are formed in float before widening to
		/// double.
		/// </summary>
		public static bool SolveTrigonometricEquation(float cosCoefficient, float sinCoefficient, float constant, out float theta1, out float theta2)
		{
			double num = (double)(cosCoefficient * cosCoefficient + sinCoefficient * sinCoefficient);
			if(num > (double)(constant * constant))
			{
				double num2 = TP.A(num);
				double num3 = FP.A(cosCoefficient, sinCoefficient);
				double num4 = BW.A(-constant / num2);
				theta1 = (float)(-num3 + num4);
				// The two answers share −FP.A(cosCoefficient, sinCoefficient); the second mirrors
				// the BW.A term about π.
				theta2 = (float)(-num3 + 3.141592653589793 - num4);
				return true;
			}
			theta1 = 0f;
			theta2 = 0f;
			return false;
		}

		/// <summary>
		/// Same rules as the float overload, with every step in double.
		/// </summary>
		public static bool SolveTrigonometricEquation(double cosCoefficient, double sinCoefficient, double constant, out double theta1, out double theta2)
		{
			double num = cosCoefficient * cosCoefficient + sinCoefficient * sinCoefficient;
			if(num > constant * constant)
			{
				double num2 = TP.A(num);
				double num3 = FP.A(cosCoefficient, sinCoefficient);
				double num4 = BW.A(-constant / num2);
				theta1 = -num3 + num4;
				theta2 = -num3 - num4 + 3.141592653589793;
				return true;
			}
			theta1 = 0.0;
			theta2 = 0.0;
			return false;
		}

		/// <summary>
		/// Squared deviations from CW.A(values) are divided by the count, not count − 1; an empty
		/// array gives 0f / 0, which is NaN.
		/// </summary>
		public static float StandardDeviation(params float[] values)
		{
			float num = CW.A(values);
			float num2 = 0f;
			float[] array = values;
			for(int i = 0; i < array.Length; i++)
			{
				float num3 = array[i];
				num2 += (num3 - num) * (num3 - num);
			}
			return (float)TP.A((double)(num2 / values.Length));
		}

		/// <summary>
		/// An empty array returns 0.
		/// </summary>
		public static float Sum(params float[] values)
		{
			float num = 0f;
			float[] array = values;
			for(int i = 0; i < array.Length; i++)
			{
				float num2 = array[i];
				num += num2;
			}
			return num;
		}

		/// <summary>
		/// {1, 2, 6} gives 9 / 3 = 3; an empty array gives 0f / 0, which is NaN.
		/// </summary>
		public static float Mean(params float[] values)
		{
			float num = 0f;
			float[] array = values;
			for(int i = 0; i < array.Length; i++)
			{
				float num2 = array[i];
				num += num2;
			}
			return num / values.Length;
		}

		/// <summary>
		/// π radians times 360, divided by TWO_PI, gives 180.
		/// </summary>
		public static float ToDegrees(float angleInRadians)
		{
			return (float)(angleInRadians * 360f / IxtadorMathConstants.TWO_PI);
		}

		/// <summary>
		/// 90 degrees gives TWO_PI / 4; the division by 360.0 is done in double before the cast to
		/// float.
		/// </summary>
		public static float ToRadians(float angleInDegrees)
		{
			return (float)(angleInDegrees * IxtadorMathConstants.TWO_PI / 360.0);
		}
	}
}
