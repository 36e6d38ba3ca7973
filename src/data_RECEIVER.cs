/*
 * Holds one RECEIVER entry as seven dataElement values and converts it to and from a single text
 * line. parse splits a line on spaces, checks each field with dataElement.is_valid against a fixed
 * kind, and fills a fresh instance, reporting success through its valid flag; Write builds the
 * line that parse reads back. CheckValidity rebuilds the error list and the Validity map from
 * generic base checks, an AddError_OutOfRange call on Address, and a search of Plant.Members for a
 * sender whose Address matches and whose Endianness and Datatype agree. That search reads the
 * shared Plant.activeReceiveblock_RECEIVER and Plant.Members, so its result depends on that state
 * when it is called.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;

namespace InterconnectMapper
{
    public class data_RECEIVER : data_base
    {
        /// <summary>
        /// Each element pairs a value with the kind name passed at construction; the constructors
        /// and parse replace whole elements through the properties rather than editing them in
        /// place.
        /// </summary>
        private dataElement _Address;
        private dataElement _Datatype;
        private dataElement _Endianness;
        private dataElement _FactorOffset;
        private dataElement _Target;
        private dataElement _ErrorValue;
        private dataElement _Comment;

        public dataElement Address
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this._Address;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this._Address = value;
            }
        }

        public dataElement Datatype
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this._Datatype;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this._Datatype = value;
            }
        }
        public dataElement Endianness
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this._Endianness;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this._Endianness = value;
            }
        }
        public dataElement FactorOffset
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this._FactorOffset;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this._FactorOffset = value;
            }
        }
        public dataElement Target
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this._Target;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this._Target = value;
            }
        }
        public dataElement ErrorValue
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this._ErrorValue;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this._ErrorValue = value;
            }
        }
        public dataElement Comment
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this._Comment;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this._Comment = value;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public data_RECEIVER()
        {
            // The defaults give each field a value of a kind that parse checks for it. Write
            // leaves the empty error value and comment out of the line it builds.
            this.Address = new dataElement("B0", "uint8");
            this.Datatype = new dataElement("BYTE", "UWORD");
            this.Endianness = new dataElement("INTEL", "WORD");
            this.FactorOffset = new dataElement("1.000000/0.000000", "float");
            this.Target = new dataElement("loc_uiAEBTargetNr0", "input");
            this.ErrorValue = new dataElement("", "string");
            this.Comment = new dataElement("", "string");
            this.Validity = new Dictionary<string, bool>();
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public data_RECEIVER(data_RECEIVER from)
        {
            // Takes over the source's element properties as they stand and starts with IsOK set
            // and an empty Validity map; the source's Errorlist is not assigned here.
            this.IsOK = true;
            this.Address = from.Address;
            this.Datatype = from.Datatype;
            this.Endianness = from.Endianness;
            this.FactorOffset = from.FactorOffset;
            this.Target = from.Target;
            this.ErrorValue = from.ErrorValue;
            this.Comment = from.Comment;
            this.Validity = new Dictionary<string, bool>();
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string parse(string line, out data_RECEIVER data, out bool valid)
        {
            // Every return gives an empty string, so the outcome lives in valid and data. On a
            // failed check valid stays false and data keeps the fields already filled, with
            // defaults for the rest.
            valid = false;
            data = new data_RECEIVER();
            string[] tokens = line.Split(new char[]
            {
                ' '
            }, StringSplitOptions.RemoveEmptyEntries);
            // Write puts "* " before the tag; it is skipped.
            if (tokens.Count() > 0 && tokens[0] == "*")
            {
                tokens = tokens.Skip(1).ToArray();
            }
            // The tag plus five fields are the minimum, so "* RECEIVER: B0 BYTE INTEL" is rejected
            // because it has four tokens once the star is dropped.
            if (tokens.Count() < 6 || tokens[0] != "RECEIVER:")
            {
                return "";
            }
            // Tokens 1 to 4 map in order to Address, Datatype, Endianness and FactorOffset, and
            // each is checked against the kind the default constructor uses for it. The first
            // token that fails stops the parse.
            if (dataElement.is_valid("uint8", tokens[1]))
            {
                data.Address = new dataElement(tokens[1], "uint8");
            }
            else
            {
                return "";
            }
            if (dataElement.is_valid("UWORD", tokens[2]))
            {
                data.Datatype = new dataElement(tokens[2], "UWORD");
            }
            else
            {
                return "";
            }
            if (dataElement.is_valid("WORD", tokens[3]))
            {
                data.Endianness = new dataElement(tokens[3], "WORD");
            }
            else
            {
                return "";
            }
            if (dataElement.is_valid("float", tokens[4]))
            {
                data.FactorOffset = new dataElement(tokens[4], "float");
            }
            else
            {
                return "";
            }
            // The sixth token may carry a bracketed fallback, as in "name[value]", which splits
            // into the target and the error value; Write sets it off as the next token, " [value]".
            // A token of only brackets leaves targetParts empty and targetParts[0] throws.
            string[] targetParts = tokens[5].Split(new char[]
            {
                '[',
                ']'
            }, StringSplitOptions.RemoveEmptyEntries);
            // Example: tokens ending in loc_x [5] give targetParts ["loc_x"] and tokens[6] "[5]",
            // which merge into ["loc_x", "5"]. A comment token such as "note with a leading quote
            // does not start with a bracket, so it is never taken as an error value.
            if (targetParts.Count() == 1 && tokens.Count() > 6 && tokens[6].StartsWith("["))
            {
                targetParts = new string[] { targetParts[0], tokens[6].Trim('[', ']') };
            }
            // The target kinds are tried in a fixed order, string then signal then input then
            // output, so the first kind that accepts the target decides the stored kind.
            string target = targetParts[0];
            if (dataElement.is_valid("string", target))
            {
                data.Target = new dataElement(target, "string");
            }
            else if (dataElement.is_valid("signal", target))
            {
                data.Target = new dataElement(target, "signal");
            }
            else if (dataElement.is_valid("input", target))
            {
                data.Target = new dataElement(target, "input");
            }
            else if (dataElement.is_valid("output", target))
            {
                data.Target = new dataElement(target, "output");
            }
            else
            {
                return "";
            }
            // An error value that is_valid rejects as a string falls back to an empty error value
            // and the parse goes on, unlike a rejected target, which ends it.
            if (targetParts.Count() > 1)
            {
                string errorValue = targetParts[1];
                if (dataElement.is_valid("string", errorValue))
                {
                    data.ErrorValue = new dataElement(errorValue, "string");
                }
                else
                {
                    data.ErrorValue = new dataElement("", "string");
                }
            }
            else
            {
                data.ErrorValue = new dataElement("", "string");
            }
            string comment = "";
            // The comment is everything after the first double quote anywhere in the line, spaces
            // kept, and it is read only when a seventh token exists. A lone quote at the end of
            // the line leaves rest with length 1 and gives an empty comment.
            if (tokens.Count() > 6)
            {
                int quoteIndex = line.IndexOf('"');
                if (quoteIndex >= 0)
                {
                    string rest = line.Substring(quoteIndex);
                    if (rest.Length > 1)
                    {
                        comment = rest.Substring(1);
                    }
                }
            }
            data.Comment = new dataElement(comment, "string");
            valid = true;
            return "";
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override string Write()
        {
            // Write emits the layout that parse reads back. The comment gets an opening quote and
            // no closing one, matching parse, which keeps everything after the quote.
            string output = "* RECEIVER: " + this.Address.value + " " + this.Datatype.value + " " + this.Endianness.value + " " + this.FactorOffset.value + " " + this.Target.value;
            // Example: B0, BYTE, INTEL, 1.000000/0.000000, target loc_x, error value 5 and comment
            // note give the line * RECEIVER: B0 BYTE INTEL 1.000000/0.000000 loc_x [5] "note. If
            // is_valid accepts each value, parse splits that line back into the same fields.
            if (this.ErrorValue.value != "")
            {
                output = output + " [" + this.ErrorValue.value + "]";
            }
            if (this.Comment.value != "")
            {
                output = output + " \"" + this.Comment.value;
            }
            return output;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void CheckValidity()
        {
            // Errors and flags go into fresh containers that are assigned to Validity and
            // Errorlist only at the end, so the results of an earlier call are replaced, not
            // merged.
            List<string> errorList = new List<string>();
            Dictionary<string, bool> validity = new Dictionary<string, bool>();
            base.AddError_generic(errorList, ref validity, this.Address, "Address");
            base.AddError_generic(errorList, ref validity, this.Datatype, "Datatype");
            base.AddError_generic(errorList, ref validity, this.Endianness, "Endianness");
            base.AddError_generic(errorList, ref validity, this.FactorOffset, "FactorOffset");
            base.AddError_generic(errorList, ref validity, this.Target, "Target");
            // Address gets this further check with bounds 0.0 and 243.0 on top of the generic one,
            // while ErrorValue and Comment get no check in this method.
            this.AddError_OutOfRange(errorList, ref validity, this.Address, "Address", 0.0, 243.0);
            // The sender match runs only while a receive block is active. It is reported under the
            // name "Id" and uses that block's Id to find the member whose senders are searched.
            if (Plant.activeReceiveblock_RECEIVER != null)
            {
                this.AddError_NoMatchingSender(errorList, ref validity, "Id", Plant.activeReceiveblock_RECEIVER.Id);
            }
            this.Validity = validity;
            this.Errorlist = errorList;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void AddError_NoMatchingSender(List<string> errorlist, ref Dictionary<string, bool> validity, string name, int Sender_Id)
        {
            int index;
            // Looks up the member that carries Sender_Id in Plant.Members, and index is not used
            // after this. When no such member exists, the error is recorded and the sender search
            // is skipped.
            Member senderMember = Helpers.GetElementWithCertainId(Plant.Members, Sender_Id, out index);
            if (senderMember == null)
            {
                errorlist.Add(string.Concat(new string[]
                {
                    "No RECEIVE Block with Id '",
                    Sender_Id.ToString(),
                    "' was defined! Go to Base -> Sender -> Id or all Container for the current Sender"
                }));
                validity[name] = false;
                return;
            }

            bool foundSender = false;
            // Candidates are matched on Address.value_asInt through dynamic access, so the member
            // lookup on each sender object happens at run time.
            foreach (object current in senderMember.Senders.Where(delegate (object a)
            {
                dynamic candidate = a;
                return candidate.Address.value_asInt == this.Address.value_asInt;
            }))
            {
                foundSender = true;
                // Each address match is checked in turn. The first one whose Endianness or
                // Datatype string differs ends the search with one error, so at most one mismatch
                // is reported per call.
                data_SENDER sender = current as data_SENDER;
                if (sender.Endianness.value != this.Endianness.value)
                {
                    errorlist.Add("in matching SENDER Endianness does not match RECEIVER! If values are incoherent with the default one, previously created Senders must be re-generated.");
                    validity[name] = false;
                    return;
                }
                if (sender.Datatype.value != this.Datatype.value)
                {
                    errorlist.Add("in matching SENDER Datatype does not match RECEIVER! If values are incoherent with the default one, previously created Senders must be re-generated.");
                    validity[name] = false;
                    return;
                }
            }
            // foundSender is still false here only when no sender in the member shares this
            // Address.
            if (!foundSender)
            {
                errorlist.Add(string.Concat(new object[]
                {
                    "No matching SENDER with address '",
                    this.Address.value_asInt,
                    "' was defined! Go to SENDER -> left down tab at the bottom -> Container for that element"
                }));
                validity[name] = false;
                return;
            }
            // A full match leaves any entry already stored under name in place, so an earlier
            // false is not turned back to true.
            if (!validity.ContainsKey(name))
            {
                validity[name] = true;
            }
        }
    }
}
