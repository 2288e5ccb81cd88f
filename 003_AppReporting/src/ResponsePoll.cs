using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using SelnoNia.Application_Core.XML.Binding;
using log4net;
using SelnoNia.Desktop_Core.Module.Response;

namespace App.Reporting
{
    /// <summary>
    /// An implementation for one-time polling sessions.
    /// </summary>
    public class ResponsePoll : IPollSession
    {
        /// <summary>
        /// Always between 1 and 10, fixed by the constructor.
        /// </summary>
        private int _maxChoiceReponses;
        private Guid id;
        private DateTime? _startedAt;
        private DateTime? _endedAt;
        private PollState state;
        private bool _storeValidResponses;
        /// <summary>
        /// Stays empty when storing is off; entries are only ever added, never removed.
        /// </summary>
        private List<ResponseType> _validResponses = new List<ResponseType>();

        #region events

        /// <summary>
        /// Use this event for notification that the poll has started.
        /// </summary>
        public event EventHandler<ContextEventArgs> StatusChanged;

        public event EventHandler<ContextEventArgs> Warning;

        /// <summary>
        /// Use event for notification that the poll has been stopped or cancelled.
        /// </summary>
        public event EventHandler<ContextEventArgs> Paused;

        /// <summary>
        /// Use this event for notification that a response has been recieved.
        /// </summary>
        public event EventHandler<ResponseEventArgs> Accepted;

        public event EventHandler<ResponseEventArgs> Rejected;

        public event EventHandler<ResponseEventArgs> TimedOut;
        
        #endregion

        /// <summary>
        /// Initializes a new instance.
        /// </summary>
        /// <param name="maxChoiceReponses">
        /// The expected upper limit of valid choice responses.
        /// </param>
        /// <param name="storeValidResponses">
        /// Whether or not valid responses should be captured in-memory.
        /// </param>
        /// <exception cref="ArgumentException">
        /// Thrown when <paramref name="maxChoiceReponses"/> is not between one and ten.
        /// </exception>
        public ResponsePoll( int maxChoiceReponses, bool storeValidResponses )
        {
            // the current implementation only supports at most ten
            // different choies for multiple-choice questions.
            if (maxChoiceReponses < 1 || maxChoiceReponses > 10)
                throw new ArgumentException( "expected " + maxChoiceReponses + " to be " +
                                             "between one and ten (inclusive)" );

            // A fresh id per instance, so two polls built with the same settings still differ by
            // SessionId.
            id = Guid.NewGuid();
            _maxChoiceReponses = maxChoiceReponses;
            state = PollState.Created;
            _storeValidResponses = storeValidResponses;
        }

        /// <summary>
        /// Start this poll.
        /// </summary>
        /// <exception cref="ArgumentException">
        /// Thrown when the current polling state is not <see cref="PollState.Created"/>.
        /// </exception>
        public void Start()
        {
            // A poll starts only once; after Flush the state is Stopped and Start throws, so a new
            // instance is needed to poll again.
            if (state != PollState.Created)
                throw new ArgumentException( "invalid current polling state: " + state );
            
            // Local time is recorded, so StartTime and EndTime can jump across daylight-saving
            // changes.
            _startedAt = DateTime.Now;
            state  = PollState.Polling;

            log.Debug( "poll started" );
            // The null check and raise read the field twice, so a handler removed on another
            // thread between them can leave the call on null.
            if (this.StatusChanged != null)
                this.StatusChanged( this, new ContextEventArgs( this ) );            
        }

        /// <summary>
        /// End this poll.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        public void Flush()
        {
            log.Debug( "poll ended" );
            // Flush sets Stopped from any state, including Created, and can be called more than
            // once; each call resets the end time and raises Paused again.
            state = PollState.Stopped;
            _endedAt = DateTime.Now;

            if (this.Paused != null)
                this.Paused( this, new ContextEventArgs( this ) );
        }

        /// <summary>
        /// Run atomically.
        /// </summary>
        /// <param name="c">
        /// The code to run.
        /// </param>
        /// <exception cref="ArgumentNullException">
        /// Thrown when <paramref name="c"/> is <see langword="null"/>.
        /// </exception>
        [MethodImpl( MethodImplOptions.Synchronized )]
        public void RunLocked( Action c ) 
        {
            if (c == null)
                throw new ArgumentNullException( "c is null" );
            
            // The action runs under the instance monitor, so it excludes Flush, the Responses copy,
            // the storing step of AddResponse and other RunLocked calls for its whole run.
            c();
        }
         
        /// <summary>
        /// Add the provided response if and only if valid.
        /// </summary>
        /// <param name="response">
        /// The response type to add.
        /// </param>
        /// <exception cref="ArgumentNullException">
        /// Thrown when <paramref name="response"/> is <see langword="null"/>.
        /// </exception>
        /// <exception cref="ArgumentException">
        /// Thrown when <paramref name="response"/> is not valid.
        /// </exception>
        /// <seealso cref="ValidateResponse"/>
        public void AddResponse( ResponseType response )
        {
            if (response == null)
                throw new ArgumentNullException( "response is null" );

            // AddResponse is not synchronized, so this state check can run while Flush changes the
            // state on another thread.
            if (state != PollState.Polling)
                throw new ArgumentException( "invalid current polling state: " 
                                             + state );

            // enforce the constraint imposed by ValidateResponse
            if (response.ID == null)
                throw new ArgumentException( "ID is null" );

            if (response.Part == null || response.Part.Length == 0)
                throw new ArgumentException( "Part is not defined" );

            if (response.Part.Length != 1)
                throw new ArgumentException( "too many parts: " 
                                             + response.Part.Length );

            // ValidateResponse throws for malformed input and returns false only when the choice
            // is above the configured maximum, so this throw covers that one case.
            if (!ValidateResponse( response ))
                throw new ArgumentException( "response is invalid: "
                                             + "ID=" + response.ID + ", "
                                             + "Time=" + response.Time );

            // set to false in order to prevent XML serialization
            // of a potentially confusing value of "0"
            response.RespondentIDSpecified = false;

            // only retain responses if configured to do so
            if (_storeValidResponses)
                lock (this)
                    _validResponses.Add( response );

            // must be the last thing that's done in case a subscriber
            // tries to to encumber things.
            if (this.Accepted != null) {
                // The arguments always carry TimerState.Stopped, whatever the poll's timing state
                // is.
                var eventArgs = new ResponseEventArgs( TimerState.Stopped, response, this );
                this.Accepted( this, eventArgs );
            }
        }

        /// <summary>
        /// Checks whether or not the specified response is valid.
        /// </summary>
        /// <param name="response">
        /// The response to check.
        /// </param>
        /// <returns>
        /// <see langword="true"/> if valid; <see langword="false"/> otherwise.
        /// </returns>
        /// <exception cref="ArgumentNullException">
        /// Thrown when <paramref name="response"/> is <see langword="null"/>.
        /// </exception>
        /// <exception cref="ArgumentException">
        /// Thrown when <paramref name="response"/> is malformed or the current 
        /// polling state is not <see cref="PollState.Polling"/>.
        /// </exception>
        public bool ValidateResponse( ResponseType response )
        {
            if (response == null)
                throw new ArgumentNullException( "response is null" );

            if (state != PollState.Polling)
                throw new ArgumentException( "invalid current polling state: " 
                                             + state );

            if (response.ID == null)
                throw new ArgumentException( "ID is null" );

            if (response.Part == null || response.Part.Length == 0)
                throw new ArgumentException( "Part is not defined" );

            if (response.Part.Length != 1)
                throw new ArgumentException( "too many parts: " 
                                             + response.Part.Length );

            // postcondition for device response from firmware
            ResponsePartType resp = response.Part.Single();
            
            // hackish postcondition that's satisfied by device-generated and
            // manual responses.
            if (response.Time != resp.Time)
                throw new ArgumentException( "response time " 
                                             + response.Time + " != "
                                             + resp.Time + " part time for ID "
                                             + response.ID );

            // Without this check IntVal would hold its default of zero, which would look like a
            // real value.
            if (!resp.IntValSpecified)
                throw new ArgumentException( "missing IntVal" );

            int value = resp.IntVal;

            // Choices are numbered from 1, so zero and negative values are malformed rather than
            // merely out of range.
            if (value < 1)
                throw new ArgumentException( "invalid choice " + value
                                             + " (must be at least 1)" );            

            // hack around the fact that the provided XML doesn't
            // _actually_ enforce that integer values for choices are 
            // in the range [1,10].
            if (value > _maxChoiceReponses) {
                log.Error( "invalid value for IntVal: response ID=" + response.ID
                           + ", handler configured to expect " + _maxChoiceReponses
                           + " codes, max=" + _maxChoiceReponses );
                return false;
            }
                
            return true;
        }

        /// <summary>
        /// Gets the thread-safe, read-only, and point in time copy of the
        /// collection of valid responses.
        /// </summary>
        /// <value>
        /// The list of responses.
        /// </value>
        /// <exception cref="ArgumentException">
        /// Thrown when <see cref="ResponsePoll(int, bool)"/> was configured not to
        /// store valid responses.
        /// </exception>
        public IList<ResponseType> Responses
        {
            get
            {
                if (!_storeValidResponses)
                    throw new ArgumentException( "this handler was configured "
                                                 + "to not store valid "
                                                 + "responses"
                    );

                // Locking on this shares the monitor used by the Synchronized methods, so the copy
                // cannot be taken while Flush or RunLocked is running.
                lock (this)
                    return new List<ResponseType>( this._validResponses );
            }
        }
        
        /// <summary>
        /// Gets the current polling state.
        /// </summary>
        /// <value>
        /// The state.
        /// </value>
        public PollState Poll
        {
            get
            {
                // Read without the lock, so it can show a state that another thread is about to
                // change.
                return state;
            }
        }

        /// <summary>
        /// Gets a globally unique id for this poll.
        /// </summary>
        /// <value>
        /// The id.
        /// </value>
        public Guid SessionId
        {
            get { return id; }
        }

        /// <summary>
        /// Gets the number of valid responses stored so far.
        /// </summary>
        /// <value>
        /// The response count.
        /// </value>
        /// <exception cref="ArgumentException">
        /// Thrown when <see cref="ResponsePoll(int, bool)"/> was configured not to
        /// store valid responses.
        /// </exception>
        public int RetryCount
        {
            get
            {
                if (!_storeValidResponses)
                    throw new ArgumentException( "this handler was configured "
                                                 + "to not store valid "
                                                 + "responses" );
                    
                // This read is not taken under the lock, so it can trail an Add happening at the
                // same moment on another thread.
                return this._validResponses.Count;
            }
        }

        /// <summary>
        /// Gets the timestamp for when this poll was started.
        /// </summary>
        /// <value>
        /// <see langword="null"/> if the poll was never started; otherwise, 
        /// the timestamp when the poll was started.
        /// </value>
        public DateTime? StartTime
        {
            get
            {
                return this._startedAt;
            }
        }

        /// <summary>
        /// Gets the timestamp for when this poll was stopped or cancelled.
        /// </summary>
        /// <value>
        /// <see langword="null"/> if the poll was never stopped or cancelled; otherwise, 
        /// the timestamp when the poll was stopped or cancelled.
        /// </value>
        public DateTime? EndTime
        {
            get
            {
                return this._endedAt;
            }
        }

        /// <summary>
        /// Gets whether or not the current state is <see cref="PollState.Stopped"/>.
        /// </summary>
        /// <value>
        /// <see langword="true"/> if ended, <see langword="false"/> otherwise.
        /// </value>
        public bool IsCompleted
        {
            get
            {
                // Becomes true only after Flush; a poll that was never started also reads false
                // here.
                return this.state == PollState.Stopped;
            }
        }
        
        /// <summary>
        /// Gets the maximum number of valid choice reponses.
        /// </summary>
        /// <value>
        /// The upper limit.
        /// </value>
        public int PartCount
        {
            get {
                // Returns the choice limit, not a count of answer parts, which AddResponse fixes
                // at one.
                return _maxChoiceReponses;
            }
        }

        /// <summary>
        /// Gets the flag indicating whether or not valid responses are 
        /// currently stored in-memory.
        /// </summary>
        /// <value>
        /// The current state of this flag.
        /// </value>
        public bool CollectResponses
        {
            get
            {
                return _storeValidResponses;
            }
        }
        
        /// <summary>
        /// Gets the count of each choice.
        /// </summary>
        /// <value>
        /// The array containing the choice counts.
        /// </value>
        public int[] GetSelectedIndexes( bool stateSelectedChoice )
        {
            if (!_storeValidResponses)
                throw new ArgumentException( "this handler was configured not to store valid responses" );

            // The array length equals the configured maximum, from 1 to 10, so it is never empty.
            int choices = this._maxChoiceReponses;
            int[] counts = new int[choices];

            // Counting works on a copy taken under the lock, so answers added while counting are
            // left out instead of changing the list during the loop.
            var valid = this.Responses;

            for (int i = 1; i <= choices; i++) {
                // The query re-runs for every choice, so the work is choices times stored
                // responses: with ten choices and 200 answers that is 2000 checks.
                var responses = from vr in  valid
                                where vr.Part.Single().IntVal == i
                                select vr;

                // Choice i lands in slot i-1, so with maxChoiceReponses of 4 an answer of 3 is
                // counted in counts[2]; answers above the limit never reach the list because
                // AddResponse rejects them.
                counts[i-1] = responses.Count();
            }
            
            return counts;
        }

        private static readonly ILog log = LogManager.GetLogger(typeof(ResponsePoll));
    }
}
