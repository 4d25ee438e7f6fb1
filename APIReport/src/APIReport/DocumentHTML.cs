/*
 * Renders a report's sections into one HTML string. getResult walks the inherited AlParts list in
 * order and sends each item, by its exact runtime type, to a builder for data tables, text, graphs
 * or images. It joins their markup after optional highlight and sort script blocks. Tables, graphs
 * and images are wrapped in a div that aligns or absolutely places them, while text gets nested
 * inline formatting tags. The builders share getHtmlColor, transformAccent and encodeText. Two
 * instance flags keep each script block to at most one copy per DocumentHTML instance, across
 * calls as well as within one.
 */
using System;
using System.Text;
using System.Data;
using System.Net;

namespace APIReport
{
    /// <summary>
    /// Document subclass that outputs HTML; it keeps no section data of its own and reads every
    /// section from the AlParts collection of the base Document.
    /// </summary>
    public class DocumentHTML:Document
    {
        /// <summary>
        /// Set by getHighlightJavascript the first time it returns its script and never reset, so
        /// any later request on this instance, even from a new getResult call, gets an empty string
        /// instead of the script.
        /// </summary>
        private bool hasAlreadyJavascriptHightlightDefined = false;
        /// <summary>
        /// Same once-only rule as the highlight flag, applied to the sort script returned by
        /// getSortableJavascript.
        /// </summary>
        private bool hasAlreadyJavascriptSortDefined = false;

        #region Constructeur

        /// <summary>
        /// Adds nothing to the base construction; both script flags start false.
        /// </summary>
        public DocumentHTML() :
            base()
        {
        }

        #endregion

        #region Methodes Privées 

        /// <summary>
        /// hightLight and sortable apply to every data section, while text, graph and image
        /// sections ignore them. Sections are emitted in AlParts order. An item whose runtime type
        /// is not exactly one of the four section classes, including a subclass of one, is skipped
        /// silently, because the checks use GetType() equality rather than a type test.
        /// </summary>
        public String getResult(bool hightLight,bool sortable)
        {
            // Grows in emission order: the scripts first, then one fragment per recognised
            // section.
            StringBuilder toShow = new StringBuilder("");
            
            //Javascript de gestion des highlight et du sorting
            if (hightLight) toShow.Append(getHighlightJavascript()); 
            // Scripts are appended ahead of every section, with the highlight block before the
            // sort block when both flags are set, so they come before the tables whose attributes
            // and class depend on them.
            if (sortable) toShow.Append(getSortableJavascript());
            
            //On commence à travaillé sur nos section !!
            foreach (object mySection in AlParts)
            {
                //Case of a data section
                if (mySection.GetType() == typeof(ReportSectionData))
                    toShow.Append(createSectionData(sortable,hightLight,(ReportSectionData)mySection));
                //Case of a text secction
                else if (mySection.GetType() == typeof(ReportSectionText))
                    toShow.Append(createSectionText((ReportSectionText)mySection));
                //Case of a graph section
                else if (mySection.GetType() == typeof(ReportSectionGraph))
                    toShow.Append(createSectionGraph((ReportSectionGraph)mySection));
                //Case of an image section
                else if (mySection.GetType() == typeof(ReportSectionImage))
                    toShow.Append(createSectionImage((ReportSectionImage)mySection));

            }

            // With an empty AlParts and both flags false, the result is an empty string.
            return toShow.ToString();
        }

        /// <summary>
        /// The graph must produce its image before the img tag can point at it, which is why
        /// generateImage runs before any markup is built.
        /// </summary>
        private String createSectionGraph(ReportSectionGraph mySectionGraph)
        {
            //We need to generate the image of our graph
            mySectionGraph.generateImage();

            String tempHTML = "";
            // center, right and left add two line breaks above the block. absolute adds no break
            // and writes Top and Left into the CSS exactly as their values print.
            if (mySectionGraph.Position == Position.center)
            {
                tempHTML += "<br><br><div align=\"center\">";
            }
            else if (mySectionGraph.Position == Position.right)
            {
                tempHTML += "<br><br><div align=\"right\">";
            }
            else if (mySectionGraph.Position == Position.left)
            {
                tempHTML += "<br><br><div align=\"left\">";
            }
            else if (mySectionGraph.Position == Position.absolute)
            {
                tempHTML += "<div style=\"position:absolute;top:" + mySectionGraph.Top + ";left:" + mySectionGraph.Left + "\">";
            }


            // A non-empty RelativePath takes precedence; otherwise the graph's ImagePath is turned
            // into a file URL.
            if (mySectionGraph.RelativePath != "")
            {
                // Backslashes become forward slashes, e.g. img\chart.png is written as
                // img/chart.png.
                tempHTML += "<img src=\"" + mySectionGraph.RelativePath.Replace("\\","/") + "\"/>";
            }
            else
            {
                tempHTML += "<img src=\"file:///" + mySectionGraph.ImagePath.Replace("\\", "/").Replace(":", "|") + "\"/>";
            }
            

            // Closes the positioning div opened by one of the branches above.
            tempHTML += "</div>";
            
            return tempHTML;
        }

        /// <summary>
        /// Uses the same positioning rules as createSectionGraph, but generates nothing. The source
        /// is the first non-empty value among RelativePath, Url and ImageSource, checked in that
        /// order.
        /// </summary>
        private String createSectionImage(ReportSectionImage mySectionImage)
        {
            String tempHTML = "";
            if (mySectionImage.Position == Position.center)
            {
                tempHTML += "<br><br><div align=\"center\">";
            }
            else if (mySectionImage.Position == Position.right)
            {
                tempHTML += "<br><br><div align=\"right\">";
            }
            else if (mySectionImage.Position == Position.left)
            {
                tempHTML += "<br><br><div align=\"left\">";
            }
            else if (mySectionImage.Position == Position.absolute)
            {
                tempHTML += "<div style=\"position:absolute;top:" + mySectionImage.Top + ";left:" + mySectionImage.Left + "\">";
            }


            if (mySectionImage.RelativePath != "")
            {
                tempHTML += "<img src=\"" + mySectionImage.RelativePath.Replace("\\", "/") + "\"/>";
            }
            else if (mySectionImage.Url != "")
            {
                tempHTML += "<img src=\"" + mySectionImage.Url.Replace("\\", "/") + "\"/>";
            }
            else
            {
                // Reached only when both RelativePath and Url are empty; the conversion follows
                // the same pattern as the graph's ImagePath.
                tempHTML += "<img src=\"file:///" + mySectionImage.ImageSource.Replace("\\","/").Replace(":","|") + "\"/>";  
            }
            
            
            tempHTML += "</div>";
        
            return tempHTML;
        }


        /// <summary>
        /// The text goes through transformAccent but is not HTML-encoded, so markup inside rt.Text
        /// reaches the page as markup, and CRLF pairs become line breaks.
        /// </summary>
        private String createSectionText(ReportSectionText rt)
        {
            String finaltext = transformAccent(rt.Text);

            //Gestion des format bold, italic
            if (rt.FontText.Bold)
            {
                // Bold is wrapped first, so when italic is also set the result nests as
                // <i><strong>text</strong></i>.
                finaltext = "<strong>" + finaltext + "</strong>";
            }
            if (rt.FontText.Italic)
            {
                finaltext = "<i>" + finaltext + "</i>";
            }
            
            //Text color
            finaltext = "<font color = \"#" + getHtmlColor(rt.ForeColor) + "\">" + finaltext + "</font>";
            //Text Font
            finaltext = "<div style=\"font-size:" + rt.FontText.Size + "px\">" + finaltext + "</div>";
                            
            //Gestion alignement du text
            if ((rt.Alignment == System.Drawing.ContentAlignment.MiddleCenter) || (rt.Alignment == System.Drawing.ContentAlignment.BottomCenter) || (rt.Alignment == System.Drawing.ContentAlignment.TopCenter))
            {
                // Alignment is matched by column only: the Top, Middle and Bottom variants of each
                // side map to the same div, and the vertical part is dropped. Those nine values
                // make up all of ContentAlignment, so any defined value gets exactly one wrapper.
                finaltext = "<div align=\"center\">" + finaltext + "</div>";
            }
            else if ((rt.Alignment == System.Drawing.ContentAlignment.MiddleRight) || (rt.Alignment == System.Drawing.ContentAlignment.BottomRight) || (rt.Alignment == System.Drawing.ContentAlignment.TopRight))
            {
                finaltext = "<div align=\"right\">" + finaltext + "</div>";
            }
            else if ((rt.Alignment == System.Drawing.ContentAlignment.MiddleLeft) || (rt.Alignment == System.Drawing.ContentAlignment.BottomLeft) || (rt.Alignment == System.Drawing.ContentAlignment.TopLeft))
            {
                finaltext = "<div align=\"left\">" + finaltext + "</div>";
            }
           
            // Layering from inside out: bold, italic, font colour, font-size div, then alignment
            // div.
            return finaltext;
        }

        /// <summary>
        /// Per-column arrays (ColWidth, Title, FontTitle, ForeColorTitle, BgColorColumnTitle) are
        /// indexed by column. Per-cell arrays (FontCells, ForeColorCells, BgColorCells) are indexed
        /// [row][column], so they must cover at least Dt's column count and its rows by columns.
        /// </summary>
        private String createSectionData(bool sortable,bool highLight,ReportSectionData mySectionData)
        {
            // A table with no columns yields nothing at all, not even the positioning div.
            if (mySectionData.Dt.Columns.Count == 0) return "";

            // Table height is HeightRow for each data row, plus one more row when the title is
            // shown. For example, HeightRow 20 with 5 rows and a title gives 120.
            int height;
            StringBuilder sb = new StringBuilder();
            //On mets la mise en forme au niveau des tableaux
            mySectionData.adjustColumnName();
            
            //Calcul la hauteur du tableau, est-ce qu'il y a un titre ou pas
            height = mySectionData.HeightRow * mySectionData.Dt.Rows.Count;
            // With zero data rows and a title, the height is a single HeightRow and only the
            // header row is written.
            if (mySectionData.ShowTitle) height += mySectionData.HeightRow;

            //Positionnement du tableau dans le document !!
            if (mySectionData.Position == Position.center)
            {
                sb.Append("<br><br><div align=\"center\">");
            }
            else if (mySectionData.Position == Position.right)
            {
                sb.Append("<br><br><div align=\"right\">");
            }
            else if (mySectionData.Position == Position.left)
            {
                sb.Append("<br><br><div align=\"left\">");
            }
            else if (mySectionData.Position == Position.absolute)
            {
                sb.Append("<div style=\"position:absolute;top:" + mySectionData.Top + ";left:" + mySectionData.Left + "\">");
            }

            //Gestion du cellPadding
            string cellPadding = "";
            // The table-level cellpadding attribute is written only when the general, horizontal
            // and vertical paddings are all equal; otherwise it is left out and each cell gets
            // explicit CSS padding. For example, 4/4/4 gives cellpadding="4", while 4/6/2 gives
            // every body cell 6px left and right and 2px top and bottom.
            if (mySectionData.CellPadding == mySectionData.CellPaddingHorizontal && mySectionData.CellPadding == mySectionData.CellPaddingVertical)
            {
                cellPadding = "cellpadding=\"" + mySectionData.CellPadding + "\"";
            }
            
            //On définit ici les bordures du tableau extérieur, etc pour we faire ressortir les tableaux dans les clients mails..
            sb.Append("<table width=\"" + mySectionData.TotalWidth + "\" height=\"" + height + "\" " + cellPadding + " border=\"1\" cellspacing=\"0\" style=\"border-color:#" + getHtmlColor(mySectionData.OuterBorderColor) + ";font-size:11px; border-collapse:collapse\"");
            //Si l'option sortable est activé, on l'ajoute en propriété du tableau !!
            if (sortable & mySectionData.ShowTitle) sb.Append("class = \"sortable\"");
            //On lui ajoute l'option highLight si l'on a choisit cette option pour ce tableau
            if (highLight)
            {
                // Both handlers receive the section's HighLightColor as a #RRGGBB string. They
                // rely on the highlight script that getResult emits before the sections.
                sb.Append(" onMouseOver=\"javascript:trackTableHighlight(event, '#" + getHtmlColor(mySectionData.HighLightColor) + "')\" onMouseOut=\"javascript:highlightTableRow(0);\"");
            }
            
            // Ends the opening table tag after the optional class and mouse attributes.
            sb.Append(">\n");

            //Title section : Permet de déterminer le nom des columns des tableaux
            if (mySectionData.ShowTitle)
            {
                //Create Title Section
                sb.Append("<tr id=\"header\"> \n");
                //For each DataColumn of our table
                for (int i = 0; i < mySectionData.Dt.Columns.Count; i++)
                {

                    // Every header cell gets outer-colour top and bottom borders, so the header
                    // row forms the table's top edge. Its font size comes from FontTitle for that
                    // column.
                    sb.Append("<td align = \"center\" style=\"font-size:" + mySectionData.FontTitle[i].Size + "px;border-top-color:#" + getHtmlColor(mySectionData.OuterBorderColor) + ";border-bottom-color:#" + getHtmlColor(mySectionData.OuterBorderColor) + ";border-top: 1px solid #" + getHtmlColor(mySectionData.OuterBorderColor) + ";border-bottom: 1px solid #" + getHtmlColor(mySectionData.OuterBorderColor));
                    //Style -- Padding de la celule
                    if (((mySectionData.CellPaddingVertical != mySectionData.CellPadding) || (mySectionData.CellPaddingHorizontal != mySectionData.CellPadding)))
                    {
                        // With a merged title, only vertical padding is written for the single
                        // header cell; separate title cells get padding on all four sides.
                        if (mySectionData.UniqueMergeTitle != "")
                        {
                            sb.Append(";padding-top:" + mySectionData.CellPaddingVertical + "px;padding-bottom:" + mySectionData.CellPaddingVertical + "px;");
                        }
                        else
                        {
                            sb.Append(";padding-left:" + mySectionData.CellPaddingHorizontal + "px;padding-right:" + mySectionData.CellPaddingHorizontal + "px;padding-top:" + mySectionData.CellPaddingVertical + "px;padding-bottom:" + mySectionData.CellPaddingVertical + "px;");
                        }

                    }

                    //On affiche les bordures
                    if (i == 0)
                    {
                        // The leftmost header cell takes the outer border colour; the others take
                        // the inner column colour.
                        sb.Append(";border-left-color:#" + getHtmlColor(mySectionData.OuterBorderColor) + ";border-left: 1px solid #" + getHtmlColor(mySectionData.OuterBorderColor));
                    }
                    else
                    {
                        sb.Append(";border-left-color:#" + getHtmlColor(mySectionData.InnerBorderColorCol) + ";border-left: 1px solid #" + getHtmlColor(mySectionData.InnerBorderColorCol));
                    }

                    // The right edge is outer for the last column, and also for a merged title,
                    // because that single cell is the whole row.
                    if ((i == mySectionData.Dt.Columns.Count - 1) || (mySectionData.UniqueMergeTitle != ""))
                    {
                        sb.Append(";border-right-color:#" + getHtmlColor(mySectionData.OuterBorderColor) + ";border-right: 1px solid #" + getHtmlColor(mySectionData.OuterBorderColor));
                    }
                    else
                    {
                        sb.Append(";border-right-color:#" + getHtmlColor(mySectionData.InnerBorderColorCol) + ";border-right: 1px solid #" + getHtmlColor(mySectionData.InnerBorderColorCol));

                    }


                    // A merged title cell gets no width attribute; per-column widths apply only
                    // when each column has its own title cell.
                    if (mySectionData.UniqueMergeTitle == "")
                    {
                        sb.Append(" \" width=\"" + mySectionData.ColWidth[i] + "\"");
                    }
                    else sb.Append(" \" ");

                    // The background comes from BgColorColumnTitle[i]. With a merged title the
                    // loop stops at i = 0, so only the first column's font, background and
                    // foreground colours are used.
                    sb.Append("height=\"" + mySectionData.HeightRow + "\" bgcolor=\"#" + getHtmlColor(mySectionData.BgColorColumnTitle[i]));

                    
                    
                    if (mySectionData.UniqueMergeTitle != "")
                    {
                        // colspan equals the column count, e.g. 4 columns give one header cell
                        // spanning all 4.
                        sb.Append("\" colspan = \"" + mySectionData.Dt.Columns.Count + "\">");

                        //on rajoute le nom de la column, texte Entête de column
                        sb.Append("<font color = \"#" + getHtmlColor(mySectionData.ForeColorTitle[0]) + "\"><b>" + encodeText(mySectionData.UniqueMergeTitle) + "</b></font></td>\n");
                        // Ends the column loop after the single merged cell, so Title is never
                        // read in this mode.
                        break;

                    }
                    else
                    {
                        // Column titles are HTML-encoded, and a literal <br> in a title is kept as
                        // a line break.
                        sb.Append("\"><font color = \"#" + getHtmlColor(mySectionData.ForeColorTitle[i]) + "\"><b>" + encodeText(mySectionData.Title[i]) + "</b></font></td>\n");
                    }
                }

                sb.Append("</tr>\n");
            }



            //Content Section 
            for (int j = 0; j < mySectionData.Dt.Rows.Count; j++)
            {
                // One table row per DataRow, in Dt.Rows order; nothing is sorted server-side.
                sb.Append("<tr  > \n");
                for (int i = 0; i < mySectionData.Dt.Columns.Count; i++)
                {
                    // Opening and closing tag strings built from the cell's Bold and Italic flags;
                    // both stay empty for a plain cell.
                    String formatBold = "";
                    String unFormatBold = "";

                    // Opening tags put bold outside italic, and closing tags are built in reverse.
                    // When both flags are set this gives <strong><i>value</i></strong>.
                    if (mySectionData.FontCells[j][i].Bold)
                    {
                        formatBold = "<strong>";
                        unFormatBold = "</strong>";
                    }

                    if (mySectionData.FontCells[j][i].Italic)
                    {
                        formatBold += "<i>";
                        unFormatBold = "</i>" + unFormatBold;
                    }

                    // Horizontal alignment is the section-wide Align value, the same for every
                    // body cell.
                    sb.Append("<td align = \"" + mySectionData.Align + "\" style=\"font-size:" + mySectionData.FontCells[j][i].Size + "px;");

                    // Same padding rule as the header: explicit CSS padding appears only when the
                    // three padding values are not all equal.
                    if (((mySectionData.CellPaddingVertical != mySectionData.CellPadding) || (mySectionData.CellPaddingHorizontal != mySectionData.CellPadding)))
                    {
                        sb.Append("padding-left:" + mySectionData.CellPaddingHorizontal + "px;padding-right:" + mySectionData.CellPaddingHorizontal + "px;padding-top:" + mySectionData.CellPaddingVertical + "px;padding-bottom:" + mySectionData.CellPaddingVertical + "px;");
                    }

                    // Row 0's top edge, the last row's bottom edge, the first column's left edge
                    // and the last column's right edge use OuterBorderColor. Every edge between
                    // cells uses InnerBorderColorRow or InnerBorderColorCol. A single-row table
                    // gets outer colours on both top and bottom of the same cells.
                    if (j == 0)
                    {
                        sb.Append("border-top-color:#" + getHtmlColor(mySectionData.OuterBorderColor) + ";border-top: 1px solid #" + getHtmlColor(mySectionData.OuterBorderColor));
                    }
                    else
                    {
                        sb.Append("border-top-color:#" + getHtmlColor(mySectionData.InnerBorderColorRow) + ";border-top: 1px solid #" + getHtmlColor(mySectionData.InnerBorderColorRow));
                    }

                    if (j == mySectionData.Dt.Rows.Count - 1)
                    {
                        sb.Append(";border-bottom-color:#" + getHtmlColor(mySectionData.OuterBorderColor) + ";border-bottom: 1px solid #" + getHtmlColor(mySectionData.OuterBorderColor));
                    }
                    else
                    {
                        sb.Append(";border-bottom-color:#" + getHtmlColor(mySectionData.InnerBorderColorRow) + ";border-bottom: 1px solid #" + getHtmlColor(mySectionData.InnerBorderColorRow));
                    }

                    if (i == 0)
                    {
                        sb.Append(";border-left-color:#" + getHtmlColor(mySectionData.OuterBorderColor) + ";border-left: 1px solid #" + getHtmlColor(mySectionData.OuterBorderColor));
                    }
                    else
                    {
                        sb.Append(";border-left-color:#" + getHtmlColor(mySectionData.InnerBorderColorCol) + ";border-left: 1px solid #" + getHtmlColor(mySectionData.InnerBorderColorCol));
                    }

                    if (i == mySectionData.Dt.Columns.Count - 1)
                    {
                        sb.Append(";border-right-color:#" + getHtmlColor(mySectionData.OuterBorderColor) + ";border-right: 1px solid #" + getHtmlColor(mySectionData.OuterBorderColor));
                    }
                    else
                    {
                        sb.Append(";border-right-color:#" + getHtmlColor(mySectionData.InnerBorderColorCol) + ";border-right: 1px solid #" + getHtmlColor(mySectionData.InnerBorderColorCol));
                    }

                    // Closes the style attribute, adds the column width, row height and cell
                    // background, and ends the opening td tag.
                    sb.Append(" \" width=\"" + mySectionData.ColWidth[i] + "\" height=\"" + mySectionData.HeightRow + "\" bgcolor=\"#" + getHtmlColor(mySectionData.BgColorCells[j][i]) + "\">");

                    //Récupération de la valeur
                    String temp = mySectionData.Dt.Rows[j][i].ToString();
                    //On test le type de colonne
                    if (mySectionData.Dt.Columns[i].DataType == typeof(DateTime))
                    {
                        // An empty string, as DBNull.Value gives from ToString, skips date
                        // formatting and renders an empty cell.
                        if (temp!= "")
                        {
                            try
                            {
                                // The cell's text form is parsed back with the current culture. A
                                // midnight time shows only day, abbreviated month and year; any
                                // other time adds hours and minutes. If parsing throws, the empty
                                // catch leaves temp as the plain ToString text.
                                if (DateTime.Parse(mySectionData.Dt.Rows[j][i].ToString()).ToString("HH:mm") == "00:00")
                                {
                                    temp = DateTime.Parse(mySectionData.Dt.Rows[j][i].ToString()).ToString("dd MMM yyyy");
                                }
                                else
                                {
                                    temp = DateTime.Parse(mySectionData.Dt.Rows[j][i].ToString()).ToString("dd MMM yyyy HH:mm");
                                }
                            }catch{}
                        }
                    }


                    // Cell text is HTML-encoded, then wrapped in the bold and italic tags and a
                    // font tag coloured by ForeColorCells[j][i].
                    sb.Append("<font color = \"#" + getHtmlColor(mySectionData.ForeColorCells[j][i]) + "\">" + formatBold + encodeText(temp) + unFormatBold + "</font></td>\n");
                    

                }
                sb.Append("</tr>\n");
            }

            // Closes the table and then the positioning div opened before it.
            sb.Append("</table>");
            sb.Append("</div>");

            return sb.ToString();

        
        }

        /// <summary>
        /// Returns the highlight script block at most once per instance and an empty string on
        /// every later call.
        /// </summary>
        private String getHighlightJavascript()
        {
            if (hasAlreadyJavascriptHightlightDefined) return "";
            hasAlreadyJavascriptHightlightDefined = true;
            // getResult places this block ahead of all sections, so it comes before the table
            // attributes that call trackTableHighlight and highlightTableRow.
            return "<script language=\"javascript\">\r\neval(function(p,a,c,k,e,r){e=function(c){return(c<a?'':e(parseInt(c/a)))+((c=c%a)>35?String.fromCharCode(c+29):c.toString(36))};if(!''.replace(/^/,String)){while(c--)r[e(c)]=k[c]||e(c);k=[function(e){return r[e]}];e=function(){return'\\\\w+'};c=1};while(c--)if(k[c])p=p.replace(new RegExp('\\\\b'+e(c)+'\\\\b','g'),k[c]);return p}('4 g=p v();4 5=0;8 h(a){9=p w();9.j=a;9.e=a.e;9.f=a.6[\"f\"];7 9}8 q(a){a.j.6[\"f\"]=a.f;1(a.e){a.j.e=a.e}}8 k(a,b){2=a;4 i=0;l(2&&(!2.3||(2.3&&2.3!=b))){2=a.x[i];i++}1(2&&2.3&&2.3==b){7 2}m 1(a.r)7 k(a.r,b);7 0}8 n(a,b){4 i=0;y(i;i<5;i++){q(g[i])}5=0;1(a.o==\"z\")7;l(a&&((a.3&&a.3!=\"A\")||!a.3)){a=a.B}1(!a||(a&&a.o&&a.o==\"C\"))7;1(a){4 c=a;1(c){g[5]=h(c);5++}4 d=k(a,\"s\");4 i=0;l(d){1(d.3==\"s\"){1(!d.6){d.6={}}m{g[5]=h(d);5++}d.6[\"f\"]=b;d.6.D=\\'E\\';i++}d=d.F}}}8 G(a,b){1(!a)a=H.I;1(a.t){n(a.t,b)}m 1(a.u){n(a.u,b)}}',45,45,'|if|myElement|tagName|var|savedStateCount|style|return|function|saved|||||className|backgroundColor|savedStates|saveBackgroundStyle||element|findNode|while|else|highlightTableRow|id|new|restoreBackgroundStyle|firstChild|TD|srcElement|target|Array|Object|childNodes|for|myTable|TR|parentNode|header|cursor|default|nextSibling|trackTableHighlight|window|event'.split('|'),0,{}))</script>";
        }

        /// <summary>
        /// Returns the client-side table sorting script, at most once per instance, following the
        /// same flag pattern as the highlight script.
        /// </summary>
        private String getSortableJavascript()
        {
            
            if (hasAlreadyJavascriptSortDefined) return "";
            hasAlreadyJavascriptSortDefined = true;

            // The script runs init once, on DOMContentLoaded, on window.onload, or from a 10 ms
            // readyState poll under WebKit. init makes each table whose class contains sortable
            // clickable by moving the first row into a thead, which is the header row when
            // ShowTitle is set. Each header cell gets a sort function guessed from its column's
            // text: numeric, day-month date, month-day date or alphabetical. A first click sorts
            // the body rows and a repeated click reverses them. Dates written here as day, month
            // name and year fit neither the numeric nor the date pattern, so such columns sort
            // alphabetically.
            return
          @"
<script language=""javascript"">

       var stIsIE=false;sorttable={init:function(){if(arguments.callee.done)return;arguments.callee.done=true;if(_timer)clearInterval(_timer);if(!document.createElement||!document.getElementsByTagName)return;sorttable.DATE_RE=/^(\d\d?)[\/\.-](\d\d?)[\/\.-]((\d\d)?\d\d)$/;forEach(document.getElementsByTagName('table'),function(table){if(table.className.search(/\bsortable\b/)!=-1){sorttable.makeSortable(table);}});},makeSortable:function(table){if(table.getElementsByTagName('thead').length==0){the=document.createElement('thead');the.appendChild(table.rows[0]);table.insertBefore(the,table.firstChild);}
if(table.tHead==null)table.tHead=table.getElementsByTagName('thead')[0];if(table.tHead.rows.length!=1)return;sortbottomrows=[];for(var i=0;i<table.rows.length;i++){if(table.rows[i].className.search(/\bsortbottom\b/)!=-1){sortbottomrows[sortbottomrows.length]=table.rows[i];}}
if(sortbottomrows){if(table.tFoot==null){tfo=document.createElement('tfoot');table.appendChild(tfo);}
for(var i=0;i<sortbottomrows.length;i++){tfo.appendChild(sortbottomrows[i]);}
delete sortbottomrows;}
headrow=table.tHead.rows[0].cells;for(var i=0;i<headrow.length;i++){if(!headrow[i].className.match(/\bsorttable_nosort\b/)){mtch=headrow[i].className.match(/\bsorttable_([a-z0-9]+)\b/);if(mtch){override=mtch[1];}
if(mtch&&typeof sorttable[""sort_""+override]=='function'){headrow[i].sorttable_sortfunction=sorttable[""sort_""+override];}else{headrow[i].sorttable_sortfunction=sorttable.guessType(table,i);}
headrow[i].sorttable_columnindex=i;headrow[i].sorttable_tbody=table.tBodies[0];dean_addEvent(headrow[i],""click"",function(e){if(this.className.search(/\bsorttable_sorted\b/)!=-1){sorttable.reverse(this.sorttable_tbody);this.className=this.className.replace('sorttable_sorted','sorttable_sorted_reverse');this.removeChild(document.getElementById('sorttable_sortfwdind'));sortrevind=document.createElement('span');sortrevind.id=""sorttable_sortrevind"";sortrevind.innerHTML=stIsIE?'&nbsp<font face=""webdings"">5</font>':'&nbsp;&#x25B4;';this.appendChild(sortrevind);return;}
if(this.className.search(/\bsorttable_sorted_reverse\b/)!=-1){sorttable.reverse(this.sorttable_tbody);this.className=this.className.replace('sorttable_sorted_reverse','sorttable_sorted');this.removeChild(document.getElementById('sorttable_sortrevind'));sortfwdind=document.createElement('span');sortfwdind.id=""sorttable_sortfwdind"";sortfwdind.innerHTML=stIsIE?'&nbsp<font face=""webdings"">6</font>':'&nbsp;&#x25BE;';this.appendChild(sortfwdind);return;}
theadrow=this.parentNode;forEach(theadrow.childNodes,function(cell){if(cell.nodeType==1){cell.className=cell.className.replace('sorttable_sorted_reverse','');cell.className=cell.className.replace('sorttable_sorted','');}});sortfwdind=document.getElementById('sorttable_sortfwdind');if(sortfwdind){sortfwdind.parentNode.removeChild(sortfwdind);}
sortrevind=document.getElementById('sorttable_sortrevind');if(sortrevind){sortrevind.parentNode.removeChild(sortrevind);}
this.className+=' sorttable_sorted';sortfwdind=document.createElement('span');sortfwdind.id=""sorttable_sortfwdind"";sortfwdind.innerHTML=stIsIE?'&nbsp<font face=""webdings"">6</font>':'&nbsp;&#x25BE;';this.appendChild(sortfwdind);row_array=[];col=this.sorttable_columnindex;rows=this.sorttable_tbody.rows;for(var j=0;j<rows.length;j++){row_array[row_array.length]=[sorttable.getInnerText(rows[j].cells[col]),rows[j]];}
row_array.sort(this.sorttable_sortfunction);tb=this.sorttable_tbody;for(var j=0;j<row_array.length;j++){tb.appendChild(row_array[j][1]);}
delete row_array;});}}},guessType:function(table,column){sortfn=sorttable.sort_alpha;for(var i=0;i<table.tBodies[0].rows.length;i++){text=sorttable.getInnerText(table.tBodies[0].rows[i].cells[column]);if(text!=''){if(text.match(/^-?[£$¤]?[\d,.]+%?$/)){return sorttable.sort_numeric;}
possdate=text.match(sorttable.DATE_RE)
if(possdate){first=parseInt(possdate[1]);second=parseInt(possdate[2]);if(first>12){return sorttable.sort_ddmm;}else if(second>12){return sorttable.sort_mmdd;}else{sortfn=sorttable.sort_ddmm;}}}}
return sortfn;},getInnerText:function(node){hasInputs=(typeof node.getElementsByTagName=='function')&&node.getElementsByTagName('input').length;if(node.getAttribute(""sorttable_customkey"")!=null){return node.getAttribute(""sorttable_customkey"");}
else if(typeof node.textContent!='undefined'&&!hasInputs){return node.textContent.replace(/^\s+|\s+$/g,'');}
else if(typeof node.innerText!='undefined'&&!hasInputs){return node.innerText.replace(/^\s+|\s+$/g,'');}
else if(typeof node.text!='undefined'&&!hasInputs){return node.text.replace(/^\s+|\s+$/g,'');}
else{switch(node.nodeType){case 3:if(node.nodeName.toLowerCase()=='input'){return node.value.replace(/^\s+|\s+$/g,'');}
case 4:return node.nodeValue.replace(/^\s+|\s+$/g,'');break;case 1:case 11:var innerText='';for(var i=0;i<node.childNodes.length;i++){innerText+=sorttable.getInnerText(node.childNodes[i]);}
return innerText.replace(/^\s+|\s+$/g,'');break;default:return'';}}},reverse:function(tbody){newrows=[];for(var i=0;i<tbody.rows.length;i++){newrows[newrows.length]=tbody.rows[i];}
for(var i=newrows.length-1;i>=0;i--){tbody.appendChild(newrows[i]);}
delete newrows;},sort_numeric:function(a,b){aa=parseFloat(a[0].replace(/[^0-9.-]/g,''));if(isNaN(aa))aa=0;bb=parseFloat(b[0].replace(/[^0-9.-]/g,''));if(isNaN(bb))bb=0;return aa-bb;},sort_alpha:function(a,b){if(a[0]==b[0])return 0;if(a[0]<b[0])return-1;return 1;},sort_ddmm:function(a,b){mtch=a[0].match(sorttable.DATE_RE);y=mtch[3];m=mtch[2];d=mtch[1];if(m.length==1)m='0'+m;if(d.length==1)d='0'+d;dt1=y+m+d;mtch=b[0].match(sorttable.DATE_RE);y=mtch[3];m=mtch[2];d=mtch[1];if(m.length==1)m='0'+m;if(d.length==1)d='0'+d;dt2=y+m+d;if(dt1==dt2)return 0;if(dt1<dt2)return-1;return 1;},sort_mmdd:function(a,b){mtch=a[0].match(sorttable.DATE_RE);y=mtch[3];d=mtch[2];m=mtch[1];if(m.length==1)m='0'+m;if(d.length==1)d='0'+d;dt1=y+m+d;mtch=b[0].match(sorttable.DATE_RE);y=mtch[3];d=mtch[2];m=mtch[1];if(m.length==1)m='0'+m;if(d.length==1)d='0'+d;dt2=y+m+d;if(dt1==dt2)return 0;if(dt1<dt2)return-1;return 1;},shaker_sort:function(list,comp_func){var b=0;var t=list.length-1;var swap=true;while(swap){swap=false;for(var i=b;i<t;++i){if(comp_func(list[i],list[i+1])>0){var q=list[i];list[i]=list[i+1];list[i+1]=q;swap=true;}}
t--;if(!swap)break;for(var i=t;i>b;--i){if(comp_func(list[i],list[i-1])<0){var q=list[i];list[i]=list[i-1];list[i-1]=q;swap=true;}}
b++;}}}
if(document.addEventListener){document.addEventListener(""DOMContentLoaded"",sorttable.init,false);}
if(/WebKit/i.test(navigator.userAgent)){var _timer=setInterval(function(){if(/loaded|complete/.test(document.readyState)){sorttable.init();}},10);}
window.onload=sorttable.init;function dean_addEvent(element,type,handler){if(element.addEventListener){element.addEventListener(type,handler,false);}else{if(!handler.$$guid)handler.$$guid=dean_addEvent.guid++;if(!element.events)element.events={};var handlers=element.events[type];if(!handlers){handlers=element.events[type]={};if(element[""on""+type]){handlers[0]=element[""on""+type];}}
handlers[handler.$$guid]=handler;element[""on""+type]=handleEvent;}};dean_addEvent.guid=1;function removeEvent(element,type,handler){if(element.removeEventListener){element.removeEventListener(type,handler,false);}else{if(element.events&&element.events[type]){delete element.events[type][handler.$$guid];}}};function handleEvent(event){var returnValue=true;event=event||fixEvent(((this.ownerDocument||this.document||this).parentWindow||window).event);var handlers=this.events[event.type];for(var i in handlers){this.$$handleEvent=handlers[i];if(this.$$handleEvent(event)===false){returnValue=false;}}
return returnValue;};function fixEvent(event){event.preventDefault=fixEvent.preventDefault;event.stopPropagation=fixEvent.stopPropagation;return event;};fixEvent.preventDefault=function(){this.returnValue=false;};fixEvent.stopPropagation=function(){this.cancelBubble=true;}
if(!Array.forEach){Array.forEach=function(array,block,context){for(var i=0;i<array.length;i++){block.call(context,array[i],i,array);}};}
Function.prototype.forEach=function(object,block,context){for(var key in object){if(typeof this.prototype[key]==""undefined""){block.call(context,object[key],key,object);}}};String.forEach=function(string,block,context){Array.forEach(string.split(""""),function(chr,index){block.call(context,chr,index,string);});};var forEach=function(object,block,context){if(object){var resolve=Object;if(object instanceof Function){resolve=Function;}else if(object.forEach instanceof Function){object.forEach(block,context);return;}else if(typeof object==""string""){resolve=String;}else if(typeof object.length==""number""){resolve=Array;}
resolve.forEach(object,block,context);}};
</script>

";




        }
        #endregion

        #region Méthodes Static

        /// <summary>
        /// Permet de récupérer la valeur html d'une color
        /// </summary>
        /// <param name="c"></param>
        /// <returns></returns>
        private static string getHtmlColor(System.Drawing.Color c)
        {
            // Lookup table for hex values.
            char[] hex = { '0', '1', '2', '3', '4', '5', '6', '7', '8', '9', 'A', 'B', 'C', 'D', 'E', 'F' };
            // Color to convert.
            byte[] bytes = { c.R, c.G, c.B };
            // RRGGBB
            char[] chars = new char[bytes.Length * 2];
            // Each channel byte gives two hex digits, high nibble then low, and alpha is ignored.
            // Example: R=255, G=128, B=0 gives 255>>4=15 'F', 255&0xF=15 'F', 128>>4=8 '8',
            // 128&0xF=0 '0', then '00', for FF8000 with no leading #.
            for (int i = 0; i < bytes.Length; i++)
            {
                int b = bytes[i];
                chars[i * 2] = hex[b >> 4];
                chars[i * 2 + 1] = hex[b & 0xF];
            }
            // Always six uppercase characters; callers add the # themselves.
            return new string(chars);
        }

        /// <summary>
        /// Replaces a fixed set of lowercase accented letters with named entities and the euro sign
        /// with the word Euro, then normalises line breaks. Uppercase accented letters and any
        /// other characters are left as they are.
        /// </summary>
        private String transformAccent(String html)
        {
            html = html.Replace("à", "&agrave;");
            html = html.Replace("é", "&eacute;");
            html = html.Replace("è", "&egrave;");
            html = html.Replace("ê", "&ecirc;");
            html = html.Replace("î", "&icirc;");
            html = html.Replace("â", "&acirc;");
            html = html.Replace("ô", "&ocirc;");
            html = html.Replace("ç", "&ccedil;");
            html = html.Replace("€", "Euro");
            // This runs before the CRLF step, so the <br> tags created from line breaks stay as
            // <br>. Swapping the two lines would turn every line break into <br /> as well.
            html = html.Replace("<br>", "<br />");
            // Only the two-character CRLF pair is converted; a lone \n or \r passes through
            // unchanged.
            html = html.Replace("\r\n", "<br>");
           
            return html;

        }

        /// <summary>
        /// Encodes text for HTML, for example a&lt;b becomes a&amp;lt;b. It then restores encoded
        /// &lt;br&gt; tags so a literal &lt;br&gt; in the data stays a line break, and finally
        /// applies transformAccent, which rewrites that &lt;br&gt; as &lt;br /&gt; and CRLF as
        /// &lt;br&gt;.
        /// </summary>
        private String encodeText(String text)
        {
            return transformAccent(WebUtility.HtmlEncode(text).Replace("&lt;br&gt;", "<br>"));
        }


        #endregion

    }
}
