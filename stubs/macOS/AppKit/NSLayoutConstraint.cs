// Stand-in for the Apple platform's layout constraints (see stubs/README.md): a constraint keeps
// its first attribute and its constant; nothing lays out.
using Foundation;

namespace AppKit
{
	public class NSLayoutConstraint : NSObject
	{
		public nfloat Constant { get; set; }

		public bool Active { get; set; }

		public NSLayoutAttribute FirstAttribute { get; private set; }

		/// <summary>Nothing lays out here: of what relates the two items, the first attribute and the constant are kept.</summary>
		public static NSLayoutConstraint Create (NSObject view1, NSLayoutAttribute attribute1, NSLayoutRelation relation, NSObject view2, NSLayoutAttribute attribute2, nfloat multiplier, nfloat constant)
		{
			return new NSLayoutConstraint { FirstAttribute = attribute1, Constant = constant };
		}

		public static void ActivateConstraints (NSLayoutConstraint [] constraints)
		{
			foreach (var constraint in constraints)
				constraint.Active = true;
		}
	}

	/// <summary>An edge or size of a view, from which constraints are made.</summary>
	public class NSLayoutAnchor : NSObject
	{
		internal NSLayoutAnchor (NSView view, NSLayoutAttribute attribute)
		{
			View = view;
			Attribute = attribute;
		}

		internal NSView View { get; }

		internal NSLayoutAttribute Attribute { get; }

		public NSLayoutConstraint ConstraintEqualTo (NSLayoutAnchor anchor, nfloat constant)
		{
			return NSLayoutConstraint.Create (View, Attribute, NSLayoutRelation.Equal, anchor.View, anchor.Attribute, 1, constant);
		}

		public NSLayoutConstraint ConstraintEqualTo (nfloat constant)
		{
			return NSLayoutConstraint.Create (View, Attribute, NSLayoutRelation.Equal, null, NSLayoutAttribute.NoAttribute, 1, constant);
		}
	}
}
