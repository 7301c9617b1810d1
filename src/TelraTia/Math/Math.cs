/*
 * Independent math helpers. Bezier evaluates quadratic and cubic curves in their Bernstein form.
 * Line stores a line through two points as a slope and intercept, or as an x constant when
 * vertical, with NaN marking the fields not in use, and intersects or compares lines.
 * MathEvaluator computes an arithmetic string by converting it to space-separated postfix with an
 * operator stack, then reducing it with a value stack. Plane drops one axis of a 3D point.
 */
using UnityEngine;
using System;

namespace TelraTia.Math
{
	public static class Bezier
	{
#region Cubic_Bezier
		/// <summary>
		/// Weights p0..p3 by (1-t)^3, 3(1-t)^2 t, 3(1-t)t^2 and t^3. t=0 gives p0 and t=1 gives p3.
		/// At t=0.5 the weights are 1/8, 3/8, 3/8 and 1/8. t is not clamped, so values outside 0..1
		/// extrapolate.
		/// </summary>
		public static Vector3 Cubic(float t, Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3)
		{
			float a = 1.0f - t;
			float tt = t * t;
			float aa = a * a;

			float aaa = aa * a;
			float ttt = tt * t;

			Vector3 pos = aaa * p0;
			pos += 3.0f * aa * t * p1;
			pos += 3.0f * a * tt * p2;
			pos += ttt * p3;

			return pos;
		}

		public static Vector2 Cubic(float t, Vector2 p0, Vector2 p1, Vector2 p2, Vector2 p3)
		{
			float a = 1.0f - t;
			float tt = t * t;
			float aa = a * a;

			float aaa = aa * a;
			float ttt = tt * t;

			Vector2 pos = aaa * p0;
			pos += 3.0f * aa * t * p1;
			pos += 3.0f * a * tt * p2;
			pos += ttt * p3;

			return pos;
		}
#endregion Cubic_Bezier

#region Quadratic_Bezier
		/// <summary>
		/// Weights are (1-t)^2, 2(1-t)t and t^2; at t=0.5 they are 0.25, 0.5 and 0.25.
		/// </summary>
		public static Vector3 Quadratic(float t, Vector3 p0, Vector3 p1, Vector3 p2)
		{
			float a = 1.0f - t;
			float tt = t * t;
			float aa = a * a;
			
			Vector3 pos = aa * p0;
			pos += 2.0f * a * t * p1;
			pos += tt * p2;
			
			return pos;
		}

		public static Vector2 Quadratic(float t, Vector2 p0, Vector2 p1, Vector2 p2)
		{
			float a = 1.0f - t;
			float tt = t * t;
			float aa = a * a;

			Vector2 pos = aa * p0;
			pos += 2.0f * a * t * p1;
			pos += tt * p2;

			return pos;
		}
#endregion
	}

	/// <summary>
	/// A non-vertical line keeps M and B with Constant set to NaN. A vertical line keeps Constant
	/// as its x, with M and B set to NaN. Equal points count as vertical.
	/// </summary>
	public class Line
	{
		public Vector2 P1 { get; set; }
		public Vector2 P2 { get; set; }

		public float M { get; set; }
		public float B { get; set; }

		public float Constant { get; set; }
		public bool IsVertical { get { return float.IsNaN(M) && float.IsNaN(B) && !float.IsNaN(Constant); } }

		public Line (Vector2 p1, Vector2 p2)
		{
			P1 = p1;
			P2 = p2;

			M = float.NaN;
			B = float.NaN;
			Constant = float.NaN;
			
			if((p2.x-p1.x) != 0)
			{
				M = (p2.y-p1.y)/(p2.x-p1.x);
				// B = p1.y - M*p1.x. Points (0,1) and (2,5) give M=2 and B=1.
				B = -(M*p1.x - p1.y);
			}
			else
			{
				Constant = p1.x;
			}
		}

		/// <summary>
		/// On a vertical line, the result is +Infinity only when X equals Constant exactly, and NaN
		/// otherwise.
		/// </summary>
		public float GetY(float X)
		{
			float y = float.NaN;
			if(IsVertical && X==Constant)
			{
				y = float.PositiveInfinity;
			}
			else if(!IsVertical)
			{
				y = (M*X)+B;
			}
			
			return y;
		}
		
		public float GetX(float Y)
		{
			float x;
			if(IsVertical)
			{
				x = Constant;
			}
			else
			{
				// For a horizontal line M is 0, so this is infinite, or NaN when Y equals B.
				x = (Y-B)/M;
			}
			return x;
		}

		/// <summary>
		/// Tests the inclusive bounding box only, not whether P lies on the line: (1,0) counts as
		/// within (0,0)-(2,2).
		/// </summary>
		public static bool IsWithinSegment(Vector2 start, Vector2 end, Vector2 P)
		{
			bool isWithin = false;
			Vector2 min = Vector2.Min(start, end);
			Vector2 max = Vector2.Max(start, end);

			if(P.x>=min.x && P.x<=max.x && P.y>=min.y && P.y<=max.y)
			{
				isWithin = true;	
			}

			return isWithin;
		}

		public static bool IsWithinSegment(Line line, Vector2 P)
		{
			return IsWithinSegment(line.P1, line.P2, P);
		}

		/// <summary>
		/// Returns the foot of the perpendicular from P to line AB, and needs a finite, non-zero
		/// slope. For A(0,0), B(2,2) and P(2,0): m1=1, b1=0, m2=-1, b2=2, so x=1 and y=1.
		/// </summary>
		public static Vector2 GetNormalIntersectOnLine(Vector2 A, Vector2 B, Vector2 P)
		{	
			//M of A->B
			float m1, b1, m2, b2, x, y;
			m1 = (B.y-A.y)/(B.x-A.x);
			b1 = -(m1*A.x - A.y);
			
			//Perpendicular to A->B
			m2 = -(1/m1);
			b2 = -(m2*P.x - P.y);
			
			x = (b2-b1)/(m1-m2);
			y = (m2*x)+b2;
			return new Vector2(x, y);
		}

		public static Vector2 GetIntersection(Vector2 A, Vector2 B, Vector2 C, Vector2 D)
		{
			Line line1 = new Line(A, B);
			Line line2 = new Line(C, D);
			return GetIntersection(line1, line2);
		}

		/// <summary>
		/// Parallel lines, or two vertical lines, give (NaN, NaN). For y=2x+1 and y=-x+4,
		/// x=(4-1)/(2+1)=1 and y=3.
		/// </summary>
		public static Vector2 GetIntersection(Line line1, Line line2)
		{
			float x = float.NaN;
			float y = float.NaN;

			if(!line1.IsVertical && !line2.IsVertical && (line1.M - line2.M) != 0)
			{
				x = (line2.B-line1.B) / (line1.M - line2.M);
				y = (line2.M * x) + line2.B;
			}
			else if(line1.IsVertical && !line2.IsVertical)
			{
				x = line1.Constant;
				y = line2.GetY (x);
			}
			else if(!line1.IsVertical && line2.IsVertical)
			{
				x = line2.Constant;
				y = line1.GetY (x);
			}

			return new Vector2(x, y);
		}

		/// <summary>
		/// Returns the cosine of the angle between the P1→P2 directions, so reversing one line
		/// flips the sign. A zero-length line normalizes to zero and gives 0.
		/// </summary>
		public static float Dot(Line line1, Line line2)
		{
			//Get Direction Vectors for both lines;
			Vector2 line1Direction =  new Vector2(line1.P2.x - line1.P1.x, line1.P2.y - line1.P1.y);
			line1Direction.Normalize();

			Vector2 line2Direction =  new Vector2(line2.P2.x - line2.P1.x, line2.P2.y - line2.P1.y);
			line2Direction.Normalize();

			//Get Dot
			return Vector2.Dot(new Vector3(line1Direction.x, line1Direction.y), new Vector3(line2Direction.x, line2Direction.y));
		}
	}

	public class MathEvaluator
	{
		public MathEvaluator ()
		{

		}

		/// <summary>
		/// "2+3*4" becomes the postfix "2 3 4 * + ", which evaluates to 14.
		/// </summary>
		public static float EvaluateEquation(string equation)
		{
			string postfix = ConvertInfixToPostfix(equation);
			float result = EvaluatePostFix(postfix);

			return result;
		}

		/// <summary>
		/// Commas become dots, so "1,5" reads as 1.5. Any character that is not a digit, dot,
		/// operator or parenthesis ends the current number and is otherwise dropped.
		/// </summary>
		static string ConvertInfixToPostfix(string infix)
		{
			//Replace Commas with dots
			infix = infix.Replace(",", ".");
			int len = infix.Length;

			System.Collections.Stack stack = new System.Collections.Stack();
			string postfix = string.Empty;
			string operand = string.Empty;

			//Seperate the operands, operators and parentheses
			for (int i = 0; i < len; i++)
			{
				if(infix[i] != ' ')
				{
					// '-' starts a number only when no operand is pending and no group has just
					// closed. In "3-2" and "(1+2)-1" it is subtraction, and in "2*-3" it is a sign.
					if((infix[i] >= '0' && infix[i] <= '9') || infix[i] == '.' || (string.IsNullOrEmpty(operand) && infix[i] == '-' && !infix.Substring(0, i).TrimEnd().EndsWith(")")))
					{
						operand += infix[i];
					}
					else
					{
						if(!string.IsNullOrEmpty(operand))
						{
							postfix += operand + " ";
							operand = string.Empty;
						}

						if(infix[i] == '(') 
						{
							stack.Push(infix[i]);
						}
						else if (IsValidOperator(infix[i])) 
						{
							// Pops while the top binds at least as tightly, which makes every
							// operator left-associative. "8-3-2" gives "8 3 - 2 -", and "2^3^2"
							// evaluates as (2^3)^2 = 64.
							while (stack.Count > 0 && (char)stack.Peek() != '(') 
							{
								//Check for operator precedence
								if (!ComparePrecedence((char)stack.Peek(), infix[i])) 
								{
									break;
								}

								postfix += stack.Pop() + " ";
							}

							//Add to Stack
							stack.Push(infix[i]);
						}
						else if (infix[i] == ')') 
						{
							// An unmatched ')' pops everything left on the stack.
							while (stack.Count > 0 && (char)stack.Peek() != '(') 
							{
								postfix += stack.Pop() + " ";
							}

							if (stack.Count > 0) 
							{
								//Pop '('
								stack.Pop(); 
							}
						}
					}
				}
			}

			if(!string.IsNullOrEmpty(operand))
			{
				postfix += operand + " ";
				operand = string.Empty;
			}

			//Add everything else in the Stack
			while (stack.Count > 0)
			{
				postfix += stack.Pop() + " ";
			}
			return postfix;
		}

		/// <summary>
		/// Returns false only when the incoming operator binds tighter: '^' over '*' and '/', and
		/// those over '+' and '-'.
		/// </summary>
		static bool ComparePrecedence(char top, char next)
		{
			if ((top == '*' || top == '/') && next == '^')
				return false;
			else if ((top == '+' || top == '-') && (next == '*' || next == '/' || next == '^'))
				return false;

			return true;
		}

		/// <summary>
		/// Each token must end with a space, which ConvertInfixToPostfix always appends. Numbers
		/// parse in the invariant culture. An unparsable one, such as "1.2.3", is logged and
		/// skipped. Empty input, or too few operands, makes Stack.Pop throw
		/// InvalidOperationException.
		/// </summary>
		static float EvaluatePostFix(string postfix)
		{
			System.Collections.Stack stack = new System.Collections.Stack();
			int len = postfix.Length;
			string operand = string.Empty;

			for (int i = 0; i < len; i++)
			{
				// In postfix text, '-' followed by a non-space is a sign and otherwise an
				// operator.
				if((postfix[i] >= '0' && postfix[i] <= '9') || postfix[i] == '.' || (string.IsNullOrEmpty(operand) && postfix[i] == '-' && (i+1)<len && postfix[i+1] != ' '))
				{
					operand += postfix[i];
				}
				else
				{
					if(!string.IsNullOrEmpty(operand))
					{
						float floatOperand = 0f;
						if(float.TryParse (operand, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out floatOperand))
						{
							stack.Push(floatOperand);
						}
						else
						{
							Debug.LogError("Equation invalid: " + operand + " is not a float!");
						}

						operand = string.Empty;
					}

					if (IsValidOperator(postfix[i]))
					{
						// The first pop is the right operand: "8 2 /" gives opNext=2 and
						// opPrevious=8, so the result is 4.
						float opNext = (float)stack.Pop();
						float opPrevious = (float)stack.Pop();
						stack.Push(ApplyOperator(opNext, opPrevious, postfix[i]));
					}
				}
			}

			return (float)stack.Pop();
		}

		/// <summary>
		/// Division by zero logs an error and yields -1, and an unknown operator also yields -1.
		/// </summary>
		static float ApplyOperator(float operandNext, float operandPrevious, char op)
		{
			float result = -1f;
			switch (op)
			{
				case '+':
					result = operandPrevious + operandNext;
					return result;
				case '-':
					result = operandPrevious - operandNext;
					return result;
				case '*':
					result = operandPrevious * operandNext;
					return result;
				case '/':
					if (operandNext == 0)
					{
						Debug.LogError("Divide by Zero!!! Common!");
					}
					else
					{
						result = operandPrevious / operandNext;
					}
					return result;
				case '^':
					result = Mathf.Pow(operandPrevious, operandNext);
					return result;
			}
			return -1;
		}

		static bool IsValidOperator(char op)
		{
			return (op == '*' || op == '+' || op == '-' || op == '/' || op == '^');
		}
	}

	public static class Plane
	{
		/// <summary>
		/// Keeps the two axes named by planeType: XZ maps (1,2,3) to (1,3). Any other enum value
		/// gives (0,0).
		/// </summary>
		public static Vector2 ToVector2(Vector3 vertice, PlaneType planeType)
		{
			float x = 0f;
			float y = 0f;

			switch(planeType)
			{
				case PlaneType.XY:
					x = vertice.x;
					y = vertice.y;
					break;
				case PlaneType.XZ:
					x = vertice.x;
					y = vertice.z;
					break;
				case PlaneType.YZ:
					x = vertice.y;
					y = vertice.z;
					break;
			}

			return new Vector2(x, y);
		}
	}
}
