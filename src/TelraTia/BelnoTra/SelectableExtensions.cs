/*
 * Picks a navigation target for a UI Selectable from a set of candidates: either the closest one
 * overall, or the closest one lying in one screen direction. Both searches skip null entries, the
 * source itself, objects inactive in the hierarchy and candidates whose navigation mode is None,
 * and they compare centre distances in x and y only. The directional wrappers read the source's
 * world corners and pass the edge facing the chosen way to the quadrant search, which uses a
 * signed angle helper to keep only candidates inside a cone opening from that edge.
 */
namespace TelraTia.BelnoTra
{

	using System.Collections.Generic;
	using UnityEngine;
	using UnityEngine.UI;

	public static class SelectableExtensions
	{

		public enum eDirection
		{
			UP,
			DOWN,
			LEFT,
			RIGHT,
		}

		/// <summary>
		/// Indices into the array filled by RectTransform.GetWorldCorners, which lists the corners
		/// clockwise starting at bottom left.
		/// </summary>
		private const int BOTTOM_LEFT_CORNER_INDEX = 0;
		private const int TOP_LEFT_CORNER_INDEX = 1;
		private const int TOP_RIGHT_CORNER_INDEX = 2;
		private const int BOTTOM_RIGHT_CORNER_INDEX = 3;

		/// <summary>
		/// Describes a search cone: the two ends of the source edge, ordered so that LeftCorner is
		/// on the left when looking along Direction.
		/// </summary>
		public struct sQuadrantInfo
		{
			public Vector3 LeftCorner;
			public Vector3 RightCorner;
			public Vector3 Direction;
		}

		/// <summary>
		/// Returns null when no candidate passes the filters; on equal distances the earlier
		/// candidate in enumeration order wins because the comparison is strict.
		/// </summary>
		public static Selectable FindNearestSelectable(this Selectable selectable, ICollection<Selectable> otherSelectables)
		{

			float distance = float.MaxValue;
			Selectable found = null;

			foreach (var otherSelectable in otherSelectables)
				if (otherSelectable != null && otherSelectable != selectable && otherSelectable.gameObject.activeInHierarchy)
					if (otherSelectable.navigation.mode != Navigation.Mode.None)
					{

						var testDistance = Vector2.Distance(selectable.transform.position, otherSelectable.transform.position);

						if (testDistance < distance)
						{
							distance = testDistance;
							found = otherSelectable;
						}
					}

			return found;
		}

		/// <summary>
		/// An enum value outside the four cases falls through to null.
		/// </summary>
		public static Selectable FindNearestSelectable(this Selectable selectable, ICollection<Selectable> otherSelectables, eDirection direction)
		{

			switch (direction)
			{
				case eDirection.UP:
					return FindSelectableOnUp(selectable, otherSelectables);

				case eDirection.DOWN:
					return FindSelectableOnDown(selectable, otherSelectables);

				case eDirection.LEFT:
					return FindSelectableOnLeft(selectable, otherSelectables);

				case eDirection.RIGHT:
					return FindSelectableOnRight(selectable, otherSelectables);
			}

			return null;
		}

		public static Selectable FindSelectableOnUp(this Selectable selectable, ICollection<Selectable> otherSelectables)
		{

			// The source must sit on a RectTransform; otherwise the cast yields null and
			// GetWorldCorners throws.
			var rectTransform = selectable.transform as RectTransform;

			var corners = new Vector3[4];
			rectTransform.GetWorldCorners(corners);

			return FindNearestSelectableInQuadrant(selectable, otherSelectables, new sQuadrantInfo()
			{
				LeftCorner = corners[TOP_LEFT_CORNER_INDEX],
				RightCorner = corners[TOP_RIGHT_CORNER_INDEX],
				Direction = Vector3.up
			});
		}

		public static Selectable FindSelectableOnDown(this Selectable selectable, ICollection<Selectable> otherSelectables)
		{

			var rectTransform = selectable.transform as RectTransform;

			var corners = new Vector3[4];
			rectTransform.GetWorldCorners(corners);

			// Facing down, the left-hand end of the bottom edge is its bottom-right corner, so the
			// corners are swapped relative to the up case; the left and right cases follow the
			// same rule.
			return FindNearestSelectableInQuadrant(selectable, otherSelectables, new sQuadrantInfo()
			{
				LeftCorner = corners[BOTTOM_RIGHT_CORNER_INDEX],
				RightCorner = corners[BOTTOM_LEFT_CORNER_INDEX],
				Direction = Vector3.down
			});
		}

		public static Selectable FindSelectableOnLeft(this Selectable selectable, ICollection<Selectable> otherSelectables)
		{

			var rectTransform = selectable.transform as RectTransform;

			var corners = new Vector3[4];
			rectTransform.GetWorldCorners(corners);

			return FindNearestSelectableInQuadrant(selectable, otherSelectables, new sQuadrantInfo()
			{
				LeftCorner = corners[BOTTOM_LEFT_CORNER_INDEX],
				RightCorner = corners[TOP_LEFT_CORNER_INDEX],
				Direction = Vector3.left
			});
		}

		public static Selectable FindSelectableOnRight(this Selectable selectable, ICollection<Selectable> otherSelectables)
		{

			var rectTransform = selectable.transform as RectTransform;

			var corners = new Vector3[4];
			rectTransform.GetWorldCorners(corners);

			return FindNearestSelectableInQuadrant(selectable, otherSelectables, new sQuadrantInfo()
			{
				LeftCorner = corners[TOP_RIGHT_CORNER_INDEX],
				RightCorner = corners[BOTTOM_RIGHT_CORNER_INDEX],
				Direction = Vector3.right
			});
		}

		private static Selectable FindNearestSelectableInQuadrant(this Selectable selectable, ICollection<Selectable> otherSelectables, sQuadrantInfo quadrant)
		{

			float distance = float.MaxValue;
			Selectable found = null;

			foreach (var otherSelectable in otherSelectables)
				if (otherSelectable != null && selectable != otherSelectable && otherSelectable.gameObject.activeInHierarchy)
					if (otherSelectable.navigation.mode != Navigation.Mode.None)
					{

						var directionToOther = otherSelectable.transform.position - selectable.transform.position;

						// Negative angles are counterclockwise of Direction; anything within 90
						// degrees either way lies in the half-plane ahead of the source centre.
						var angle = GetSignedAngle(quadrant.Direction, directionToOther);

						var isAhead = Mathf.Abs(angle) <= 90f;

						if (isAhead)
						{

							var directionLeftToOther = otherSelectable.transform.position - quadrant.LeftCorner;
							var angleLeft = GetSignedAngle(quadrant.Direction, directionLeftToOther);

							// Each edge end casts a ray tilted 45 degrees outward, and the
							// candidate must lie inside both. Example for Up with corners (-1,1)
							// and (1,1): a candidate at (-2,2) is at exactly -45 degrees from the
							// left corner and passes, while one at (-3,2) is at about -63 degrees
							// and is rejected.
							var isInsideLeftRay = angleLeft >= -45f;

							var directionRightToOther = otherSelectable.transform.position - quadrant.RightCorner;
							var angleRight = GetSignedAngle(quadrant.Direction, directionRightToOther);

							var isInsideRightRay = angleRight <= 45f;

							if (isInsideLeftRay && isInsideRightRay)
							{

								// Vector2.Distance drops z, so depth differences between
								// candidates do not count.
								float testDistance = Vector2.Distance(selectable.transform.position, otherSelectable.transform.position);

								if (testDistance < distance)
								{
									distance = testDistance;
									found = otherSelectable;
								}
							}
						}
					}

			return found;
		}

		/// <summary>
		/// Example: from (0,1) to (1,1) gives cross z of -1, so 45 stays positive; to (-1,1) gives
		/// cross z of 1 and returns -45. Collinear vectors have cross z of 0 and come back negated.
		/// </summary>
		private static float GetSignedAngle(Vector3 from, Vector3 to)
		{

			var angle = Vector2.Angle(from, to);

			var cross = Vector3.Cross(from, to);

			if (cross.z >= 0) angle = -angle;

			return angle;
		}

	}

}
