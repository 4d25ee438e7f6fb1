using System;
using System.Drawing;
using System.Runtime.Serialization;

namespace ZedGraph
{
	/// <summary>
	/// Class describing the label of an axis, with flags for the magnitude display
	/// and the location of the axis title.
	/// </summary>
	[Serializable]
	public class AxisLabel : GapLabel, ICloneable, ISerializable 
	{
		#region Schema
		// output format changed for version 10
	public new const int schema3 = 10;
		#endregion

		#region Fields
		/// <summary>
		/// When true, the magnitude shown with the axis is omitted.
		/// </summary>
		internal bool _isOmitMag;
		/// <summary>
		/// When true, the title is placed at the axis cross instead of floating at the axis centre.
		/// </summary>
		internal bool _isTitleAtCross;
		#endregion

		#region Constructors

		public AxisLabel( string text, string fontFamily, float fontSize,
							Color color, bool isBold, bool isItalic, bool isUnderline )
						: base( text, fontFamily, fontSize, color, isBold, isItalic, isUnderline )
		{
			// By default the magnitude is shown and the title sits at the axis cross.
			_isOmitMag = false;
			_isTitleAtCross = true;
		}

		/// <summary>
		/// The Copy Constructor
		/// </summary>
		/// <param name="rhs">The AxisLabel object from which to copy</param>
		public AxisLabel( AxisLabel rhs )
			: base( rhs )
		{
			// Text, font and gap were already copied by the GapLabel copy constructor. Only the
			// two flags remain.
			_isOmitMag = rhs._isOmitMag;
			_isTitleAtCross = rhs._isTitleAtCross;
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
		public AxisLabel Clone()
		{
			// This builds through the AxisLabel copy constructor, so the clone keeps the derived
			// type and both flags.
			return new AxisLabel( this );
		}
		#endregion

		#region Properties


		/// <summary>
		/// Gets or sets the flag that determines if the magnitude value
		/// that is displayed with the axis is omitted or not.
		/// </summary>
		public bool IsOmitMag
		{
			get { return _isOmitMag; }
			set { _isOmitMag = value; }
		}

		/// <summary>
		/// Gets or sets the flag that determines if the axis title is
		/// located at the axis cross, or if it is allowed
		/// to float at the center of the axis.
		/// </summary>
		public bool IsTitleAtCross
		{
			get { return _isTitleAtCross; }
			set { _isTitleAtCross = value; }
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
		protected AxisLabel(SerializationInfo info, StreamingContext context)
			: base( info, context )
		{
			// The schema value is just a file version parameter.  You can use it to make future versions
			// backwards compatible as new member variables are added to classes
			int sch = info.GetInt32("schema3");

			// These keys must match GetObjectData. A stream written without them makes GetBoolean
			// throw a SerializationException.
			this._isOmitMag = info.GetBoolean( "isOmitMag" );
			this._isTitleAtCross = info.GetBoolean( "isTitleAtCross" );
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
			base.GetObjectData( info, context );

			// The key is "schema3", distinct from "schema2", because names within one
			// SerializationInfo must be unique.
			info.AddValue( "schema3", schema3 );
			
			info.AddValue( "isOmitMag", this._isOmitMag );
			info.AddValue( "isTitleAtCross", this._isTitleAtCross );
		}
		#endregion
	} // Class AxisLabel
} // Namespace
