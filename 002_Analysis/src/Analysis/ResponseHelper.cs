using System;
using System.Collections.Generic;
using System.Linq;
using SelnoNia.Application_Core.XML.Binding;
using log4net;

namespace Analysis
{
    /// <summary>
    /// This class contains some basic algorithms to create ResponseType data
    /// and to check its correctness.
    /// </summary>
    public static class ResponseHelper
    {
        // log4net Logger:
        private static ILog log = LogManager.GetLogger(typeof(ResponseHelper));

        /// <summary>
        /// Checks whether a given responseType includes a ResponsePart with an IntVal equals the given param i.
        /// </summary>
        /// <param name="i">intval to search for.</param>
        /// <param name="r">The responseType to be searched.</param>
        /// <returns>true or false</returns>
        /// <exception cref="ArgumentException">if parameter i &lt; 1</exception>
        /// <exception cref="ArgumentNullException">if parameter r is null</exception>
        public static bool ContainsIntPart(int i, ResponseType r) {
            // check parameter if is larger 0:
            if(i < 1) {
                throw new System.ArgumentException("Value i must be > 0, was '" + i + "'!");
            }

            // check whether the given responseType is != null:
            if(r == null) {
                throw new System.ArgumentNullException("The given paramter r of type ResponseType was null!");
            }

            // A response whose Part array is null contains no values, so this returns false rather
            // than throwing.
            if(r.Part != null) {
                // check whether any part has an intVal equals the given param i:
                return r.Part.Any(x => x.IntVal == i);
            }

            return false;
        }

        /// <summary>
        /// Helper method to create a new, empty response.
        /// </summary>
        /// <param name="reqID">id of the associated request.</param>
        /// <param name="timeStamp">timestamp of response event.</param>
        /// <returns>ResponseType object</returns>
        /// <exception cref="ArgumentNullException">if reqID is null</exception>
        public static ResponseType CreateResponse(String reqID, long timeStamp) {
            // check non-null parameters.
            if (reqID == null) {
                throw new System.ArgumentNullException("reqID cannot be null.");
            }

            // create and init ResponseType
            ResponseType responseType = new ResponseType();
            responseType.ID = reqID;
            responseType.Time = timeStamp;
            // Starts with an empty array rather than null, so ContainsIntPart finds no match and
            // AddPart has a target to append to. ValidateResponse still rejects the response until
            // a part is added.
            responseType.Part = new ResponsePartType[0];

            // return new ResponseType
            return responseType;
        }

        /// <summary>
        /// Helper method to create an intVal based response part type.
        /// </summary>
        /// <param name="iVal">int value of the part type.</param>
        /// <param name="timeStamp">timestamp of response event.</param>
        /// <returns>A new instance of ResponsePartType.</returns>
        /// <exception cref="ArgumentException">if parameter iVal &lt; 1</exception>
        public static ResponsePartType CreateIntPart(int iVal, long timeStamp) {
            // check parameters.
            if (iVal < 1) {
                throw new System.ArgumentException("iVal must be > 0, was '" + iVal + "'!");
            }

            // create and init ResponsePartType
            ResponsePartType partType = new ResponsePartType();
            partType.IntVal = iVal;
            // Marks the int value as present so it is serialized and so checkForIntValOnlyMC
            // accepts the part. Without this flag the part counts as text-only.
            partType.IntValSpecified = true;
            partType.Time = timeStamp;

            // return new ResponsePartType
            return partType;
        }

        /// <summary>
        /// Helper method to create a string based response part type.
        /// </summary>
        /// <param name="stringVal">value of the part type.</param>
        /// <param name="timeStamp">timestamp of response event.</param>
        /// <returns>A new instance of ResponsePartType.</returns>
        /// <exception cref="ArgumentNullException">if parameter stringVal is null</exception>
        public static ResponsePartType CreateStringPart(String stringVal, long timeStamp) {
            // check parameters.
            if (stringVal == null) {
                throw new System.ArgumentNullException("stringVal cannot be null.");
            }

            // create and init ResponsePartType
            ResponsePartType partType = new ResponsePartType();
            partType.StringVal = stringVal;
            // Leaves the int value unmarked, so a ranked question rejects this part.
            partType.IntValSpecified = false; // default
            partType.Time = timeStamp;

            // return new ResponsePartType
            return partType;
        }

        /// <summary>
        /// Adds the given ResponsePartType to the Parts of the given ResponseType.
        /// </summary>
        /// <param name="newPart">ResponsePartType which shoud be added.</param>
        /// <param name="responseType">ResponseType to be appended.</param>
        /// <exception cref="ArgumentNullException">if any parameter is null</exception>
        public static void AddPart(ResponsePartType newPart, ResponseType responseType) {
            //check parameters
            if (newPart == null) {
                throw new System.ArgumentNullException("newPart cannot be null.");
            }
            if (responseType == null) {
                throw new System.ArgumentNullException("responseType cannot be null.");
            }

            // Part is replaced by a new array returned from Append rather than changed in place. A
            // clone made earlier by CloneResponse keeps its old parts.
            responseType.Part = ArrayHelper.Append<ResponsePartType>(newPart, responseType.Part);
        }

        /// <summary>
        /// Creates a clone of the given ResponseType object.
        /// </summary>
        /// <param name="source">ResponseType to be cloned.</param>
        /// <returns>ResponseType object</returns>
        /// <exception cref="ArgumentNullException">if parameter source is null</exception>
        public static ResponseType CloneResponse(ResponseType source) {
            // check parameter:
            if (source == null) {
                throw new System.ArgumentNullException("source cannot be null.");
            }

            // create clone instance:
            ResponseType clone = new ResponseType();
            clone.ID = source.ID;
            clone.RespondentIDSpecified = source.RespondentIDSpecified;
            clone.RespondentID = source.RespondentID;
            clone.Time = source.Time;

            // if source has some response parts --> clone them:
            if (source.Part != null) {
                // create clone part:
                ResponsePartType[] clonePart = new ResponsePartType[source.Part.Length];

                // copy all response parts:
                Array.Copy(source.Part, clonePart, source.Part.Length);

                // set new cloned response type array.
                clone.Part = clonePart;
            }
 
            //return clone
            return clone;
        }

        /// <summary>
        /// Checks whether the given responseType matches with the given checkBase.
        /// </summary>
        /// <param name="responseType">ResponseType to be checked against checkBase.</param>
        /// <param name="checkBase">QuestionConfig which should be used to check responseType.</param>
        /// <returns>true (given responseType is valid) or false (responseType mismatches checkBase).</returns>
        /// <exception cref="ArgumentNullException">if any parameter is null</exception>
        /// <exception cref="ArgumentException">if responseType has no ID, no parts or an outdated timestamp</exception>
        public static bool ValidateResponse(ResponseType responseType, QuestionConfig checkBase) {
            // check parameters:
            if (responseType == null) {
                throw new System.ArgumentNullException("responseType cannot be null.");
            }
            // check whether responseType ID was set:
            if (responseType.ID == null) {
                throw new System.ArgumentException("Your given object responseType has null ID value.");
            }
            // check whether any parts were given:
            if (responseType.Part == null || responseType.Part.Length < 1) {
                throw new System.ArgumentException("Your given object responseType has null or zero length Part value.");
            }

            // check parameters:
            if (checkBase == null) {
                throw new System.ArgumentNullException("checkBase parameter cannot be null.");
            }

            // extract last response part to check timestamp:
            ResponsePartType lastPart = responseType.Part.Last();

            // check, whether the last part has a more recent timestamp than the response:
            if (responseType.Time < lastPart.Time) {
                throw new System.ArgumentException("responseType.Time (" + responseType.Time +
                    ") must be larger or equals to the last response parts.Time (" + lastPart.Time +
                    ") !    (responseType.ID=" + responseType.ID + ")");
            }

            // check intVal based responses:
            if (checkBase.IsRankable) {
                return checkForIntValOnlyMC(responseType, checkBase);
            }
            else {
                // else: check string based responses.
                return checkForNonF32Specfics(responseType, checkBase);
            }
        }

        /// <summary>
        /// Every check returns false and logs on the first breach, so later rules are not evaluated
        /// once one fails. Reads Part without a null check, so it relies on ValidateResponse having
        /// already rejected a null or empty array.
        /// </summary>
        private static bool checkForIntValOnlyMC(ResponseType responseType, QuestionConfig checkBase) {
            // check whether every part has an intVal:
            for (int i = 0, j = responseType.Part.Length; i < j; i++ ) {
                ResponsePartType rp = responseType.Part[i];
                // A single text-only part makes the whole response invalid for a ranked question,
                // even if all other parts are numeric.
                if (!rp.IntValSpecified) {
                    // breach of content:
                    log.Error("Error in checkResponseType: responseType.ID=" + responseType.ID +
                            ", Problem with responseType.Part[" + i + "] length==" + j);
                    return false;
                }
            }

            // check, whether number of parts exceeds given -1/max length:
            if (checkBase.SelectionLimit != -1 && 
                (responseType.Part.Length >  checkBase.SelectionLimit)) {
                // breach of checkBase.SelectionLimit unfortunatelly. :(
                log.Error("Error in checkResponseType: responseType.ID=" + responseType.ID +
                             ", Problem with responseType.Part.Length. Given responseType.Part.Length=" +
                             responseType.Part.Length + " exceeds given checkBase.MaxLength=" +
                             checkBase.SelectionLimit);
                return false;
            }


            // check any duplicates?
            if (!checkBase.DuplicatesAllowed) {
                // collect all different ints:
                HashSet<int> validatorSet = new HashSet<int>();
                foreach(var p in responseType.Part) {
                    validatorSet.Add(p.IntVal);
                }

                // check size equals part length:
                if(validatorSet.Count != responseType.Part.Length) {
                    // breach of duplicates constraint! :(
                    log.Error("Error in checkResponseType: responseType.ID=" + responseType.ID +
                             " contains Part section(s) whith more than one intVal equals!");
                    return false;
                }
            } 

            // check highest number in given response type:
            int maxResponse = responseType.Part.Max((b) => b.IntVal);
            // check, whether ChoiceCount matches maximum number in responseType:
            if (maxResponse > checkBase.ChoiceCount) {
                // breach! :(
                log.Error("Error in checkResponseType: responseType.ID=" + responseType.ID +
                             ". responseType has max number='" + maxResponse + "', but checkBase.HighestNumberInResult='" + 
                             checkBase.ChoiceCount);
                return false;
            }

            return true;
        }
        /// <summary>
        /// Reads Part without a null check, so it relies on ValidateResponse having already
        /// rejected a null or empty array.
        /// </summary>
        private static bool checkForNonF32Specfics(ResponseType responseType, QuestionConfig checkBase) {
            // check parts length == 1 for these responses
            if (responseType.Part.Length != 1) {
                // breach of content:
                log.Error("Error in checkResponseType: responseType.ID=" + responseType.ID +
                             ", Problem with responseType.Part.Length. Given responseType.Part.Length=" + responseType.Part.Length + " exceeds allowed length of 1!");
                return false;
            }
            
            // first check whether part[0] is a non-null value:
            ResponsePartType part0 = responseType.Part.First();
            // A part built by CreateIntPart has no StringVal, so a numeric part here is rejected
            // by the null check that follows. An empty string passes it.
            String globalResponseString = part0.StringVal;

            if (globalResponseString == null) {
                // breach of content:
                log.Error("Error in checkResponseType: responseType.ID=" + responseType.ID +
                             ". responseType.Part[0].StringVal was null!");
                return false;
            }

            // check whether given response length exceeds allowed length:
            if (globalResponseString.Length > checkBase.MaxLength) {
                // breach of content:
                log.Error("Error in checkResponseType: responseType.ID=" + responseType.ID +
                             ". responseType.Part[0].StringVal.Length=" + globalResponseString.Length +
                             " exceeds allowed length of " + checkBase.MaxLength + ". Given value='" + globalResponseString);
                return false;
            }

            return true;
        }
    }
}
