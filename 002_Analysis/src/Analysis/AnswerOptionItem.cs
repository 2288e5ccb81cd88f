namespace Analysis
{
	using System;
	using System.Collections.Generic;
	using SelnoNia.Application_Core;
	
	/// <summary>
	/// Class for the "Question Types" of the Learning App
	/// </summary>
	public class AnswerOptionItem : OptionBase<SelnoNia.Application_Core.DefaultAnswerOption>
	{
		/// <summary>
		/// Gets a dictionary that holds all default answer types and their corresponding strings
		/// </summary>
		/// <value>The default answer option.</value>
		public static readonly Dictionary<SelnoNia.Application_Core.DefaultAnswerOption, AnswerOptionItem> ItemsByOption;
			
		
		
		/// <summary>
		/// Every option gets its instance once, here, and the constructor is private, so a given
		/// enum value always maps to one shared instance.
		/// </summary>
		static AnswerOptionItem()
		{
			// The dictionary is public and writable, so entries added or replaced at run time
			// change what All, FromOption and FromName return.
			ItemsByOption = new Dictionary<SelnoNia.Application_Core.DefaultAnswerOption, AnswerOptionItem>();
			// Only None takes its name from the resources; the other names are the enum member
			// names written out as text.
			ItemsByOption[SelnoNia.Application_Core.DefaultAnswerOption.None] = new AnswerOptionItem(SelnoNia.Application_Core.DefaultAnswerOption.None, ResourceStrings.Default_Answer_Option_None);
			ItemsByOption[SelnoNia.Application_Core.DefaultAnswerOption.Answer_Option_1] = new AnswerOptionItem(SelnoNia.Application_Core.DefaultAnswerOption.Answer_Option_1, "Answer_Option_1");
			ItemsByOption[SelnoNia.Application_Core.DefaultAnswerOption.Answer_Option_2] = new AnswerOptionItem(SelnoNia.Application_Core.DefaultAnswerOption.Answer_Option_2, "Answer_Option_2");
			ItemsByOption[SelnoNia.Application_Core.DefaultAnswerOption.Answer_Option_3] = new AnswerOptionItem(SelnoNia.Application_Core.DefaultAnswerOption.Answer_Option_3, "Answer_Option_3");
			ItemsByOption[SelnoNia.Application_Core.DefaultAnswerOption.Answer_Option_4] = new AnswerOptionItem(SelnoNia.Application_Core.DefaultAnswerOption.Answer_Option_4, "Answer_Option_4");
			ItemsByOption[SelnoNia.Application_Core.DefaultAnswerOption.Answer_Option_5] = new AnswerOptionItem(SelnoNia.Application_Core.DefaultAnswerOption.Answer_Option_5, "Answer_Option_5");
			ItemsByOption[SelnoNia.Application_Core.DefaultAnswerOption.Answer_Option_6] = new AnswerOptionItem(SelnoNia.Application_Core.DefaultAnswerOption.Answer_Option_6, "Answer_Option_6");
			ItemsByOption[SelnoNia.Application_Core.DefaultAnswerOption.Answer_Option_7] = new AnswerOptionItem(SelnoNia.Application_Core.DefaultAnswerOption.Answer_Option_7, "Answer_Option_7");
			ItemsByOption[SelnoNia.Application_Core.DefaultAnswerOption.Answer_Option_8] = new AnswerOptionItem(SelnoNia.Application_Core.DefaultAnswerOption.Answer_Option_8, "Answer_Option_8");
			ItemsByOption[SelnoNia.Application_Core.DefaultAnswerOption.Answer_Option_9] = new AnswerOptionItem(SelnoNia.Application_Core.DefaultAnswerOption.Answer_Option_9, "Answer_Option_9");
			ItemsByOption[SelnoNia.Application_Core.DefaultAnswerOption.Answer_Option_10] = new AnswerOptionItem(SelnoNia.Application_Core.DefaultAnswerOption.Answer_Option_10, "Answer_Option_10");
		}
		
		
		
		/// <summary>
		/// Initializes a new instance of the <see cref="AnswerOptionItem"/> class.
		/// </summary>
		/// <param name="option">The option.</param>
		/// <param name="name">The name.</param>
		private AnswerOptionItem(SelnoNia.Application_Core.DefaultAnswerOption option, string name) : base(option, name)
		{
		}
		
		/// <summary>
		/// Gets all types
		/// </summary>
		/// <value>All types.</value>
		public static IList<AnswerOptionItem> All
		{
			get
			{
				// A new list is built on each call, so callers can change it without touching the
				// dictionary; the order is the dictionary's enumeration order.
				return new System.Collections.Generic.List<AnswerOptionItem>(ItemsByOption.Values);
			}
		}
		
		/// <summary>
		/// Gets the type from the enum value
		/// </summary>
		/// <param name="option">The option.</param>
		/// <returns></returns>
		public static AnswerOptionItem FromOption(SelnoNia.Application_Core.DefaultAnswerOption option)
		{
			// Returns null, rather than throwing, for an option that has no entry in the
			// dictionary.
			var item = null as AnswerOptionItem;
			
			if (ItemsByOption.ContainsKey(option))
			{
				item = ItemsByOption[option];
			}
			return item;
		}
		
		/// <summary>
		/// Gets the type indicated by the specified name.
		/// </summary>
		/// <param name="name">The name.</param>
		/// <returns>The AnswerOptionItem for the specified name.</returns>
		public static AnswerOptionItem FromName(string name)
		{
			#region "Parameter validation code"
			
			if (name == null)
			{
				throw new System.ArgumentNullException("name is null", "Bl_항28dc46ce9eb613ac503c2860f주86f138_l함9H");
			}
			#endregion  "Parameter validation code"
			
			// The name must match an enum member name, with case counting; a name that matches
			// none makes Enum.Parse throw ArgumentException.
			var option = (SelnoNia.Application_Core.DefaultAnswerOption)System.Enum.Parse(typeof(SelnoNia.Application_Core.DefaultAnswerOption), name);
			var item = FromOption(option);
			
			return item;
		}
	}
}
