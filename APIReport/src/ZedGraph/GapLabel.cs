using System;
using System.Drawing;
using System.Runtime.Serialization;

namespace ZedGraph
{
	/// <summary>
	/// Class describing a <see cref="Label"/> that has an additional gap, expressed as a
	/// multiple of the font height.
	/// </summary>
	[Serializable]
	public class GapLabel : Label, ICloneable, ISerializable 
	{
#region Schema
		// output format changed for version 10
	public new const int schema2 = 10;
#endregion

		#region Fields
		/// <summary>
		/// private field that stores the gap multiplier.  Use the public
		/// property <see cref="Gap"/> to access this value.
		/// </summary>
		internal float _gap;
		#endregion

		#region Defaults
		/// <summary>
		/// The nested <see cref="Label.Default"/> class provides a
		/// mechanism for obtaining and changing the default property values for all new
		/// <see cref="GapLabel"/> objects.  These are static, so there is only
		/// ever one instance of the <see cref="Label.Default"/> class, and any
		/// changes made by using its properties will be applied to any
		/// new <see cref="GapLabel"/> object.
		/// </summary>
		public new struct Default
		{
			/// <summary>
			/// The default gap multiplier for newly created <see cref="GapLabel"/> objects.
			/// Initial value is 0.3
			/// </summary>
			public static float Gap = 0.3F;
		}

		#endregion Defaults

		#region Constructors

		public GapLabel( string text, string fontFamily, float fontSize,
							Color color, bool isBold, bool isItalic, bool isUnderline )
						: base( text, fontFamily, fontSize, color, isBold, isItalic, isUnderline )
		{
			// Each new label copies Default.Gap when it is built, so changing Default.Gap later
			// affects only labels created afterwards.
			_gap = Default.Gap;
		}

		/// <summary>
		/// The Copy Constructor
		/// </summary>
		/// <param name="rhs">The GapLabel object from which to copy</param>
		public GapLabel( GapLabel rhs )
			: base( rhs )
		{
			// The base copy constructor has already copied the text and font. Only the gap needs
			// copying here.
			_gap = rhs._gap;
		}
		#endregion

		#region ICloneable Members

		/// <summary>
		/// Implement the <see cref="System.ICloneable" /> interface in a
		/// typesafe manner by just calling the typed version of <see cref="Clone" />.
		/// </summary>
		/// <returns>A deep copy of this object</returns>
		object ICloneable.Clone()
		{
			return this.Clone();
		}		

		/// <summary>
		/// Typesafe, deep-copy clone method.
		/// </summary>
		/// <returns>A new, independent copy of this class</returns>
		public GapLabel Clone()
		{
			return new GapLabel( this );
		}
		#endregion

		#region Properties
		/// <summary>
		/// The gap multiplier, expressed as a fraction of the font height.
		/// </summary>
		public float Gap
		{
			get { return _gap; }
			// No range check is made. A zero or negative gap is stored and passed straight into
			// GetScaledGap.
			set { _gap = value; }
		}

		/// <summary>
		/// Gets the <see cref="Gap"/> size in points, after is has been
		/// multiplied by the <see cref="FontSpec.GetHeight(float)" /> font height.
		/// </summary>
		/// <param name="scaleFactor">
		/// The scaling factor to be applied to the character height.
		/// </param>
		/// <returns>The scaled gap</returns>
		public float GetScaledGap( float scaleFactor )
		{
			// The gap is the font height at this scale multiplied by the gap factor. For example,
			// a height of 12 points with a gap of 0.3 gives 3.6 points.
			return this._fontSpec.GetHeight( scaleFactor ) * this._gap;
		}
		#endregion

		#region Serialization

		/// <summary>
		/// Constructor for deserializing objects
		/// </summary>
		/// <param name="info">A <see cref="SerializationInfo"/> instance that defines the serialized data
		/// </param>
		/// <param name="context">A <see cref="StreamingContext"/> instance that contains the serialized data
		/// </param>
		protected GapLabel(SerializationInfo info, StreamingContext context)
			: base( info, context )
		{
			// The schema value is just a file version parameter.  You can use it to make future versions
			// backwards compatible as new member variables are added to classes
			int sch = info.GetInt32("schema2");

			// The key must match the one written in GetObjectData. GetSingle throws a
			// SerializationException if the stream has no "gap" entry.
			this._gap = info.GetSingle( "gap" );
		}

		/// <summary>
		/// Populates a <see cref="SerializationInfo"/> instance with the data needed to serialize the target object.
		/// </summary>
		/// <param name="info">A <see cref="SerializationInfo"/> instance that defines the serialized data</param>
		/// <param name="context">A <see cref="StreamingContext"/> instance that contains the serialized data</param>
		[System.Security.Permissions.SecurityPermission( System.Security.Permissions.SecurityAction.Demand,
		Flags = System.Security.Permissions.SecurityPermissionFlag.SerializationFormatter )]
		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			// The base writes its own entries first. Every key added below must differ from them,
			// because AddValue throws on a duplicate name.
			base.GetObjectData( info, context );

			// This uses its own "schema2" key, not the base schema key, so both version numbers
			// can sit in one SerializationInfo.
			info.AddValue( "schema2", schema2 );
			
			info.AddValue( "gap", this._gap );
		}
		#endregion

	} // Class GapLabel
} // Namespace
