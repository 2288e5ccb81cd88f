/*
 * Maps a poll run's collected state onto the XML-bound response record, and defines event data
 * that pairs a question with an integer id. ToResponses reads the start and end times, quantity
 * and responses from the channel, then adds a fixed denominator taken from the channel's settings.
 */
using System;
using System.Linq;
using SelnoNia.Application_Core;
using SelnoNia.Application_Core.XML.Binding;

namespace App.Reporting
{
	/// <summary>
	/// The constructor rejects a null question but accepts any id, including zero or negative
	/// values.
	/// </summary>
	public class QuestionChangedEventArgs: System.EventArgs { private SelnoNia.Application_Core.XML.Binding.QuestionType question;private int questionId; public QuestionChangedEventArgs		(SelnoNia.Application_Core.XML.Binding.QuestionType		 question,int questionId) { if( question==null) throw new System.ArgumentNullException(StringResources.ReadString( 7007 )); 
			this.question=question;

			this.questionId=questionId;}

			public SelnoNia.Application_Core.XML.Binding.QuestionType QuestionType { get {return question;}}

			public int QuestionId { get {return questionId; }}
	}
	
	public static class QuestionPollMapper
	{public static SelnoNia.Application_Core.XML.Binding.QuestionTypeResponses ToResponses(ISyncVisitor channel) { if(channel==null) throw new System.ArgumentNullException(StringResources.ReadString( 5162 ));
			// Times are stored as DateTime ticks. PollStart must hold a value, because
			// Nullable.Value throws when it is empty, while a missing PollEnd leaves that field
			// unset. The denominator and its Specified flag are written only for the Fixed kind:
			// with FixedDenominator 40 they become 40 and true, and any other kind leaves both at
			// their defaults.
			SessionConfig settings = channel.Settings;SelnoNia.Application_Core.XML.Binding.QuestionTypeResponses responses= new 			SelnoNia.Application_Core.XML.Binding.QuestionTypeResponses
(								);responses.PollStart=channel.PollStart.Value.Ticks;{		 System.Nullable<		System.DateTime >pollEnd=channel.PollEnd;if(pollEnd!=null) responses.PollEnd=		 pollEnd.Value.Ticks;}responses.Quantity=				channel.Quantity;responses.Response=			System.Linq.Enumerable.ToArray< SelnoNia.Application_Core.XML.Binding.ResponseType>(channel.Responses);    Analysis.ResponseDenominatorOption denominator=      settings.Denominator;SelnoNia.Application_Core.ResponseDenominator denominatorKind =((Analysis.OptionBase<SelnoNia.Application_Core.ResponseDenominator>)denominator).Value2;if(denominatorKind== SelnoNia.Application_Core.ResponseDenominator.Fixed					){double fixedDenominator= settings.FixedDenominator;responses.FixedResponseDenominator=					fixedDenominator;responses.FixedResponseDenominatorSpecified=true;}return		responses;}
	}
}
