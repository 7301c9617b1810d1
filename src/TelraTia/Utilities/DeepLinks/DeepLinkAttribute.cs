using System;

namespace TelraTia.Utilities.DeepLinks
{
	/// <summary>
	/// Marks a class as a DeepLink handler. Exposes its URI.
	/// </summary>
	public class DeepLinkAttribute : Attribute
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="DeepLinkAttribute"/> class.
		/// </summary>
		/// <param name="deepLink">Deep link.</param>
		public DeepLinkAttribute (string deepLink)
		{
			// new Uri throws on null or malformed input, so a bad deep-link string fails when the
			// attribute is read through reflection.
			m_Uri = new Uri(deepLink);
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="DeepLinkAttribute"/> class.
		/// </summary>
		/// <param name="deepLink">Deep link.</param>
		/// <param name="overrideHandlers">If set to <c>true</c> override handlers.</param>
		public DeepLinkAttribute (string deepLink, bool overrideHandlers)
		{
			m_Uri = new Uri(deepLink);
			m_OverrideHandlers = overrideHandlers;
		}

		/// <summary>
		/// Gets the <see cref="System.Uri"/>.
		/// </summary>
		/// <value>The <see cref="System.Uri"/>.</value>
		public Uri Uri
		{
			get { return m_Uri; }
		}

		/// <summary>
		/// Gets a value indicating whether this <see cref="DeepLinkAttribute"/> overrides handlers.
		/// </summary>
		/// <value><c>true</c> if it overrides handlers; otherwise, <c>false</c>.</value>
		public bool OverrideHandlers
		{
			get { return m_OverrideHandlers; }
		}

		readonly Uri m_Uri;
		/// <summary>
		/// Defaults to false when the single-argument constructor is used.
		/// </summary>
		readonly bool m_OverrideHandlers;
	}
}
