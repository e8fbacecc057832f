// Stand-in for the Apple platform's layout constraints (see stubs/README.md): a constraint keeps
// its items, attributes and constant; nothing lays out.
using Foundation;

namespace AppKit
{
	public class NSLayoutConstraint : NSObject
	{
		public nfloat Constant { get; set; }

		public bool Active { get; set; }

		public NSObject FirstItem { get; private set; }

		public NSLayoutAttribute FirstAttribute { get; private set; }

		public NSLayoutRelation Relation { get; private set; }

		public NSObject SecondItem { get; private set; }

		public NSLayoutAttribute SecondAttribute { get; private set; }

		public nfloat Multiplier { get; private set; } = 1;

		public static NSLayoutConstraint Create (NSObject view1, NSLayoutAttribute attribute1, NSLayoutRelation relation, NSObject view2, NSLayoutAttribute attribute2, nfloat multiplier, nfloat constant)
		{
			return new NSLayoutConstraint {
				FirstItem = view1, FirstAttribute = attribute1, Relation = relation,
				SecondItem = view2, SecondAttribute = attribute2, Multiplier = multiplier, Constant = constant,
			};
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
