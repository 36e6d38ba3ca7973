/*
 * Builds an HTML mapping document for the members of MainWindow.Plant, writing everything through
 * the shared HtmlMake writer held in make. Make creates that writer and writes the document header
 * with the column attribute sets. It then emits one TX section per sending member through doTX and
 * one RX section per receiving member through doRX, closes the document and saves it. doTX and
 * doRX each scan all plant members to pair senders and receivers by member Id and integer address.
 * They resolve source and target names to texts from the handoff package through findText and
 * findFullText. Because make is assigned only in Make, doTX and doRX depend on Make having run
 * first.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;

namespace InterconnectMapper
{
    public static class Docmaker
    {
        /// <summary>
        /// Cell attributes that highlight an invalid field; invalidCell also carries a data value,
        /// unusedCell only the class.
        /// </summary>
        static Dictionary<string,string> invalidCell = new Dictionary<string, string>
        {
            { "class" , "highlight"},
            { "data" , "SIP"}
        };
        static Dictionary<string,string> unusedCell = new Dictionary<string, string>
        {
            { "class" , "highlight"}
        };

        /// <summary>
        /// Attribute set for the Address entry of intendedcolumns, which Make passes to mainHeader
        /// along with the document title.
        /// </summary>
        static Dictionary<string, string> addressColumn = new Dictionary<string, string>
        {
            { "style" , "color: #ff0000;" },
            { "title" , "urgent" },
            { "align" , "center" }
        };

        static Dictionary<string, string> blockRxIdColumn = new Dictionary<string, string>
        {
            { "style" , "color: #ff0000;" },
            { "title" , "urgent" }
        };

        static Dictionary<string, string> blockTxIdColumn = new Dictionary<string, string>
        {
            { "style" , "color: #ff0000;" },
            { "title" , "urgent" },
            { "width" , "auto" },
            { "class", "ok" }
        };

        /// <summary>
        /// Maps a column name to its attribute set; the three dictionaries are shared instances, so
        /// changing one of them changes what mainHeader receives.
        /// </summary>
        static Dictionary<string, Dictionary<string, string>> intendedcolumns = new Dictionary<string, Dictionary<string, string>>
        {
            { "Address",addressColumn },
            { "Block_rx_id",blockRxIdColumn },
            { "Block_tx_id",blockTxIdColumn }
        };

        /// <summary>
        /// Titles of the eight TX table columns. Every TableLine call in doTX passes eight texts,
        /// eight spans and eight attribute entries in this order, so adding a column means updating
        /// every row as well as header_widths.
        /// </summary>
        static List<string> header = new List<string>
        {
            "Addr",
            "Adr",
            "Flow",
            "Endianness",
            "Factor/Offst",
            "Source",
            "Remark",
            "Errors/Source",
            };

        /// <summary>
        /// Paired with header by index, e.g. 5 for "Addr" and 15 for "Errors/Source"; the count
        /// must stay at eight.
        /// </summary>
        static List<int> header_widths = new List<int> { 5, 5, 5, 7, 8, 20, 20, 15 };

        /// <summary>
        /// Seven RX columns: the same layout as header without the computed "Addr" column, which
        /// matches the seven cells each doRX row sends.
        /// </summary>
        static List<string> header2 = new List<string>
        {
             "Adr",
            "Flow",
            "Endianness",
            "Factor/Offst",
            "Target",
            "Remark",
            "Errors/Source"
            };

        static List<int> header_widths2 = new List<int> { 5, 5, 7, 8, 20, 20, 15 };

        /// <summary>
        /// Matches the pieces of an LM name that begin with digits: the keys of LM texts.
        /// </summary>
        static Regex LMnameSearch = new Regex(@"^[0-9]+");

        /// <summary>
        /// Writer shared by every method here; Make replaces it on each call, so each document
        /// starts from a fresh instance.
        /// </summary>
        static HtmlMake make;


        [MethodImpl(MethodImplOptions.NoInlining)]
        static string findFullText(string start_of_text, Member current_member, bool writeable, bool AM)
        {
            string retvalue = "";
            // The package is chosen by using the member's Handoff as the key into AllPackages, so
            // the texts always come from the member's own handoff package.
            Package pack = MainWindow.Plant.thePackages.AllPackages[current_member.Handoff];

            List<string> texts;

            if (AM)
            {
                texts = writeable ? pack.AMtexts_writeable : pack.AMtexts;
            }
            else
            {
                texts = writeable ? pack.LMtexts_writeable : pack.LMtexts;
            }

            // The list is scanned in order, and the break makes the earliest match win.
            foreach (string text in texts)
            {
                if (text.StartsWith(start_of_text))
                {
                    retvalue = text;
                    break;
                }
            }

            return retvalue;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        static string findText(string toBeFound, Member current_member, bool writeable)
        {
            string retval = "";
            Package pack = MainWindow.Plant.thePackages.AllPackages[current_member.Handoff];

            // Empty entries are dropped before counting, so "X__12" gives "12" index 1, not 2. A
            // piece such as "12abc" also qualifies and is used whole as the prefix.
            string[] parts = toBeFound.Split(new char[] { '_' }, StringSplitOptions.RemoveEmptyEntries);

            int i = 0;
            foreach (string part in parts)
            {
                string piece = "";

                // Only pieces that start with digits are looked up. The index still counts every
                // piece, matched or not, so the printed numbers keep their position within the name.
                if (LMnameSearch.IsMatch(part))
                {
                    piece = "<span style=\"text-align:center;\">" + i.ToString() + "</span> " + findFullText(part, current_member, writeable, false);
                    
                    if (retval == "")
                    {
                        retval = piece;
                    }
                    else
                    {
                        retval += " <br> " + piece;
                    }
                }
                
                i++;
            }

            return retval;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        static void doTX(Member current_member)
        {
            make.Headerline(3, "TX mapping for the member: " + current_member.Id.ToString());

            make.Bulletlist(new List<string>
            {
                "<b>" +"Member name: "  + "</b>" + current_member.Name,
                "<b>" +"Handoff package: " + "</b>" + current_member.Handoff.ToString() ,
                "<b>" +"Comment: " + "</b>" + current_member.Comment  +"<br>",
                "<b>" +"Cycletime (ms): "  + "</b>" + current_member.Cycletime.ToString()  +"<br><br>",
                "<b>" +"System id sender (PLC number) : " + "</b>" + current_member.System_Id_Sender ,
                "<b>" +"IP address sender: " +  "</b>" + current_member.IP_address,
                "(Numbers starts at 0)" +"<br><br>",
                "<b> Adresses are from TX-area </b>"+ "<br> &nbsp;" 
            });

            make.startTable(header, header_widths);

            // The fixed rows describe the constant part of the send block (timeout, IP, Id,
            // handoff, system id) using this member's values; each row fills all eight header
            // columns with span 1 and no attributes.
            make.TableLine(new List<string> { "<b>" + "Send block" +"</b>", "", "", "", "", "","<b>"+ "Timeout(ms)"+ "</b>" ,"" }, new List<int> { 1, 1, 1, 1, 1, 1, 1, 1 }, null,
                                                   new List<Dictionary<string,string>>{ null, null, null, null, null, null, null, null });
            make.TableLine(new List<string> { "i", "", "Represents", "", "","", "@IP:" + current_member.IP_address + "<br>&nbsp;", "" }, new List<int> { 1, 1, 1, 1, 1, 1, 1, 1 }, null,
                                                   new List<Dictionary<string,string>>{ null, null, null, null, null, null, null, null });
            make.TableLine(new List<string> { "CONSTANT", "", "", "", "", "", "<b>"+ "Timeout(ms)"+ "</b>", "" }, new List<int> { 1, 1, 1, 1, 1, 1, 1, 1 }, null,
                                                   new List<Dictionary<string,string>>{ null, null, null, null, null, null, null, null });
            make.TableLine(new List<string> { "&nbsp;", "", "Represents", "", "", "", "@ID: " + current_member.Id.ToString() +"<br>&nbsp;" , "" }, new List<int> { 1, 1, 1, 1, 1, 1, 1, 1 }, null,
                                                   new List<Dictionary<string,string>>{ null, null, null, null, null, null, null, null });
            make.TableLine(new List<string> { "<b>" + "GROUP SND" +"</b>", "", "Represents", "", "", "", "<b>"+ "Handoff number"+ "</b>" ,"" }, new List<int> { 1, 1, 1, 1, 1, 1, 1, 1 }, null,
                                                   new List<Dictionary<string,string>>{ null, null, null, null, null, null, null, null });
            make.TableLine(new List<string> { "CONSTANT", "", "<b>"+ "System id receiver (WT/SWT PLC Id) "+ "</b>", "", "", "", "@SNDRCVRPLC: " + current_member.System_Id_Sender + "<br>&nbsp;", "" }, new List<int> { 1, 1, 1, 1, 1, 1, 1, 1 }, null,
                                                   new List<Dictionary<string,string>>{ null, null, null, null, null, null, null, null });

          

            // Receivers of a sender are found by scanning every receiving member, every receive
            // block whose Id equals this member's Id, and every receiver in it whose integer
            // address equals the sender's.
            foreach (data_SENDER sender in current_member.Senders)
            {
                string receivers = "";
                int addr = sender.Address.value_asInt;
                foreach (Member member in MainWindow.Plant.Members)
                {
                    if (member.DoesReceive)
                    {
                        foreach (Receive_block rx in member.Receiveblocks)
                        {
                            if (rx.Id == current_member.Id)
                            {
                                foreach (data_RECEIVER rcv in rx.Receivers)
                                {
                                    if (rcv.Address.value_asInt == addr )
                                    {
                                        if (receivers == "")
                                        {
                                            // The first match gets the "@RX-" prefix and later
                                            // ones ", RX-", so members 3 and 5 give "@RX-3, RX-5".
                                            // Matches are not deduplicated, so a member with two
                                            // matching receivers appears twice.
                                            receivers = "@RX-" + member.Id.ToString();
                                        }
                                        else
                                        {
                                            receivers += ", RX-" + member.Id.ToString();
                                        }
                                    }
                                }

                            }

                        }
                    }
                }
                string s = "";
                // The source type picks the resolution: for "SIP.AM" the first two characters are
                // dropped and the rest is looked up as an AM prefix; for "SIP.LM" the name is
                // split into pieces; any other type shows the raw value.
                switch (sender.Source.type_shortcut)
                {
                    case "SIP.AM":
                        {

                            // Values shorter than two characters make Substring throw
                            // ArgumentOutOfRangeException.
                            s = findFullText(sender.Source.value.Substring(2), current_member, false, true);
                            break;
                        }
                    case "SIP.LM":
                        {
                            s = findText(sender.Source.value, current_member, false);
                            break;
                        }

                    default:
                        {
                            s = sender.Source.value;
                            break;
                        }
                }

                // Runs before the row is built, where IsValid is then queried for each checked
                // field to choose the cell attributes.
                sender.CheckValidity();

                string addr_x = "";

                int WT_addr;
                // A numeric address is shifted by 22, so "10" shows as "32"; any value that
                // int.TryParse rejects shows "TBW".
                if (int.TryParse(sender.Address.value, out WT_addr))
                {
                    addr_x = ((22+WT_addr)).ToString();

                }
                else
                {
                    addr_x = "TBW";
                }
                
                

                // The eight texts, spans and attribute dictionaries line up with the eight columns
                // in header; a null dictionary leaves the cell plain, while invalidCell marks an
                // invalid field and unusedCell marks a value no receiver takes.
                make.TableLine(new List<string> { addr_x,
                                                   sender.Address.value,
                                                   sender.Datatype.value,
                                                   sender.Endianness.value,
                                                   sender.FactorOffset.value,
                                                   s,
                                                   sender.Comment.value, 
                                                   receivers != "" ? receivers : "not used!"}, new List<int> { 1, 1, 1, 1, 1, 1, 1, 1 }, null,
                                                   new List<Dictionary<string,string>>{ 
                                                           null,

                                                           sender.IsValid("Address") ? null : invalidCell, 
                                                           sender.IsValid("Datatype") ? null : invalidCell, 
                                                           sender.IsValid("Endianness") ? null : invalidCell, 
                                                           sender.IsValid("FactorOffset") ? null : invalidCell, 
                                                           sender.IsValid("Source") ? null : invalidCell, null, 
                                                           receivers != "" ? null : unusedCell });

            }

            make.endTable();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        static void doRX(Member current_member)
        {
            make.Headerline(3, "RX mapping for the member: " + current_member.Id.ToString());


            make.Bulletlist(new List<string>
            {
                "<b>" +"Member name: "  + "</b>" + current_member.Name,
                "<b>" +"Handoff package: " + "</b>" + current_member.Handoff.ToString(),
                "<b>" +"Comment: " + "</b>" + current_member.Comment  +"<br>"
            });

            foreach (Receive_block rx in current_member.Receiveblocks)
            {
                make.startTable(header2, header_widths2);

                // The sender is the member whose Id equals the block Id and that has a sender at
                // the same integer address. isSender stops both loops at the first match, so at
                // most one label is produced.
                foreach (data_RECEIVER target in rx.Receivers)
                {
                    string sender = "";
                    bool isSender = false;

                    foreach (Member member in MainWindow.Plant.Members)
                    {
                        if (member.DoesSend && member.Id == rx.Id) 
                        {
                            foreach (data_SENDER source in member.Senders)
                            {
                                if (target.Address.value_asInt == source.Address.value_asInt)
                                {
                                    // The label is built from the block Id, so block Id 4 gives
                                    // "@RX-4".
                                    sender = "@RX-" + rx.Id.ToString();
                                    isSender = true;
                                    break;
                                }
                            }
                        }

                        if (isSender)
                        {
                            break;
                        }

                    }


                    string text = "";

                    switch(target.Target.type_shortcut)
                    {
                        case "SIP.AM":
                            {

                                // Receiving targets are resolved against the writeable text lists,
                                // unlike doTX, which reads the plain lists.
                                text = findFullText(target.Target.value.Substring(2), current_member,  true, true);
                                break;
                            }
                        case "SIP.LM":
                            {
                                text = findText(target.Target.value, current_member, true);
                                break;
                            }

                        default:
                            {
                                text = target.Target.value;
                                break;
                            }
                    }

                    target.CheckValidity();

                    // The last cell joins the sender label, or "not received!", with the block
                    // timeout. An unmatched row marks that cell with invalidCell, whereas doTX
                    // uses unusedCell for an unused value. Seven entries line up with header2.
                    make.TableLine(new List<string> { target.Address.value,
                                                  target.Datatype.value,
                                                  target.Endianness.value,
                                                  target.FactorOffset.value,
                                                  text,
                                                  target.Comment.value,
                                                  (sender != "" ? sender : "not received!" )+  "<br>" + "Timeout: " + rx.Timeout.ToString() + "<br><br>" }, new List<int> { 1, 1, 1, 1, 1, 1, 1 }, null,
                                                  new List<Dictionary<string,string>>{   target.IsValid("Address") ? null : invalidCell,
                                                                                         target.IsValid("Datatype") ? null : invalidCell,
                                                                                         target.IsValid("Endianness") ? null : invalidCell,
                                                                                         target.IsValid("FactorOffset") ? null : invalidCell,
                                                                                         target.IsValid("Target") ? null : invalidCell,
                                                                                         null, 
                                                                                         sender != "" ? null : invalidCell });
                    
                }
                make.endTable();
                
            }
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void Make(string targetfilename)
        {
            make = new HtmlMake();
            make.mainHeader("TX RX mapping document", intendedcolumns);

            make.Headerline(1, @"WRAPPER~1 ""X"" -> ""Y"" Sister area SIP.AM mapping  <br> This document has been generated by Wrapper.exe (automatic SIP database parser & IL code generator");
            make.Headerline(2, "TX mappings are displayed below");

            foreach (Member member in MainWindow.Plant.Members)
            {
                if (member.DoesSend)
                {
                    doTX(member);
                }
            }
            make.Headerline(2, "RX mappings are displayed below");

            foreach (Member member in MainWindow.Plant.Members)
            {
                if (member.DoesReceive)
                {
                    doRX(member);
                }
            }

            make.mainFooter();
            
            // The whole document is built in memory by make and written only here, after the
            // footer.
            make.ToFile(targetfilename);

            
        }
    }
}
