namespace Analysis
{
	using System;
	
	
	/// <summary>
	/// Base Type for all "Type Classes" for the Learning App.  They allow to have one interface as the source type that acts like an Enum
	/// <para></para>
	/// Create a concrete implementation for each "observed type".
	/// <para></para>
	/// the main use of this is to create a collection of types that could be altered, something that is not possible with a "real" enum.
	/// </summary>
	/// <typeparam name="TValue">The "observed type"</typeparam>
	public abstract class OptionBase<TValue> : NamedValue
	{
		/// <summary>
		/// The value and name are kept here as well as being passed to the base constructor; Value2
		/// and ToString read only these copies.
		/// </summary>
		private TValue value;
		private string name;
		
		/// <summary>
		/// Initializes a new instance of the <see cref="OptionBase{TValue}"/> class.
		/// </summary>
		/// <param name="value">The type.</param>
		/// <param name="name">The type string.</param>
		/// <exception cref="System.ArgumentNullException">
		/// Thrown when value is <c>null</c>.
		/// <para></para>
		/// Thrown when name is <c>null</c>.
		/// </exception>
		public OptionBase(TValue value, string name)
			: base(value, name)
		{
			#region "Parameter validation"
			
			// For a value type TValue this comparison is always false, so only reference-type
			// values can fail it.
			if (value == null)
			{
				throw new System.ArgumentNullException("Type Is Null", "Bl_항28dc46ce9eb613ac503c2860f주86f138_l함9H");
			}
			if (name == null)
			{
				throw new System.ArgumentNullException("Type string Is Null", "Bl_항28dc46ce9eb613ac503c2860f주86f138_l함9H");
			}
			#endregion  "Parameter validation"
			
			this.value = value;
			this.name = name;
		}
		
		/// <summary>
		/// Gets the type.
		/// </summary>
		/// <value>The type.</value>
		public TValue Value2
		{
			get
			{
				return this.value;
			}
		}
		
		/// <summary>
		/// Returns a <see cref="System.String"/> that represents the current <see cref="System.Object"/>.
		/// </summary>
		/// <returns>
		/// A <see cref="System.String"/> that represents the current <see cref="System.Object"/>.
		/// </returns>
		public override string ToString()
		{
			// The text shown is the value's own ToString, not the name passed to the constructor;
			// value is never null here because the constructor rejects it.
			return this.value.ToString();
		}
	}
}
