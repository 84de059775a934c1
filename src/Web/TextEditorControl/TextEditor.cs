/*
 * Renders a rich-text editor as one block of HTML and keeps its content in view state across
 * postbacks. CreateChildControls builds the markup once from the toggle fields and the current
 * Text. The hidden field named Body carries the content to the client and back. OnPreRender
 * registers the control for postback data, so LoadPostData reads Body on the next request and
 * copies it into Text when it differs. OnInit and OnLoad stop the page early if the control is
 * outside a server-side form or has no ID.
 */
using System;
using System.ComponentModel;
using System.Drawing.Drawing2D;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Web.SessionState;
using System.Web.Security;
using System.Web.Configuration;
using System.Collections.Specialized;
using System.Text;

namespace CALVADOR.Library.Web.TextEditorControl
{
    /// <summary>
    /// ValidationProperty("Text") makes validators attached to this control check the value of
    /// Text, which LoadPostData has already updated from the posted Body field by the time
    /// validation runs.
    /// </summary>
    [ToolboxData("<{0}:TextEditor runat=server></{0}:TextEditor>"), Description("Web文本编辑器。"), ValidationProperty("Text")]
    public class TextEditor : Control, IPostBackDataHandler, INamingContainer, IPostBackEventHandler
    {
        /// <summary>
        /// The split marker is placed inside a single-quoted JavaScript string in the generated
        /// onclick, with no escaping, so it must never contain a quote or a backslash.
        /// </summary>
        public const string SPLIT_TEXT = "[SPLITPAGE]";
        private const string TEXT_NAME = "Text";

        /// <summary>
        /// These toggles are plain fields, not view state, so they keep no value across postbacks.
        /// They must be set on every request, for example by markup attributes, before
        /// CreateChildControls reads them to decide which buttons to render.
        /// </summary>
        private bool bUploadFile;
        private bool bInsertImage;
        private bool bInsertFlash;
        private bool bWindowMediaPlayer;
        private bool bRealPlayer;
        private bool bCode;
        private bool bSplitPage;
        /// <summary>
        /// Filled in the constructor from the current request's physical application path.
        /// </summary>
        private string strPath;

        public TextEditor()
        {
            // The constructor reads HttpContext.Current, so creating the control outside an HTTP
            // request throws a NullReferenceException.
            this.strPath = HttpContext.Current.Request.PhysicalApplicationPath;
        }

        /// <summary>
        /// Text is stored in view state under the key "Text", so it survives postbacks without any
        /// help from the page. Once Init has finished and view state is being tracked, assigning
        /// Text marks that entry to be saved.
        /// </summary>
        [Browsable(false)]
        public string Text
        {
            get
            {
                // Reads through ViewStateText, so a control that has never been given a value
                // returns an empty string, not null.
                return ViewStateText;
            }
            set
            {
                ViewState[TEXT_NAME] = value;
            }
        }

        /// <summary>
        /// This property is the one place that turns a missing or null view-state entry into
        /// string.Empty. LoadPostData relies on that to call Equals on the result safely.
        /// </summary>
        private string ViewStateText
        {
            get
            {
                if (ViewState[TEXT_NAME] != null)
                {
                    return ViewState[TEXT_NAME].ToString();
                }
                return string.Empty;
            }
        }


        [Description("是否上传文件"), Category("行为")]
        public bool UploadFile
        {
            get { return bUploadFile; }
            set { bUploadFile = value; }
        }
        [Description("是否插入图片"), Category("行为")]
        public bool InsertImage
        {
            get { return bInsertImage; }
            set { bInsertImage = value; }
        }
        [Description("是否插入Flash"), Category("行为")]
        public bool InsertFlash
        {
            get { return bInsertFlash; }
            set { bInsertFlash = value; }
        }
        [Description("是否插入WindowMediaPlayer"), Category("行为")]
        public bool WindowMediaPlayer
        {
            get { return bWindowMediaPlayer; }
            set { bWindowMediaPlayer = value; }
        }
        [Description("是否插入RealPlayer"), Category("行为")]
        public bool RealPlayer
        {
            get { return bRealPlayer; }
            set { bRealPlayer = value; }
        }
        [Description("是否插入代码"), Category("行为")]
        public bool Code
        {
            get { return bCode; }
            set { bCode = value; }
        }
        [Description("是否插入分页标识"), Category("行为")]
        public bool SplitPage
        {
            get { return bSplitPage; }
            set { bSplitPage = value; }
        }


        /// <summary>
        /// OnInit calls GetFormClientID only for its check and ignores the ID it returns. If no
        /// HtmlForm is found among the ancestors, the exception is thrown during Init, before any
        /// markup is built.
        /// </summary>
        protected override void OnInit(EventArgs e)
        {
            GetFormClientID();
            base.OnInit(e);
        }
        protected override void OnLoad(EventArgs e)
        {
            // A null ID and an empty ID are treated the same way here, because the null-coalescing
            // operator turns null into "" before the comparison.
            if ((this.ID ?? "") == "")
            {
                throw new Exception("TextEditor 控件必须指定 ID 属性。");
            }
            base.OnLoad(e);
        }
        protected override void OnPreRender(EventArgs e)
        {
            // The posted field is named Body, not this control's UniqueID, so the framework would
            // not find it on its own. Registering here makes it call LoadPostData on the next
            // postback anyway, and the registration has to be repeated on every render.
            Page.RegisterRequiresPostBack(this);
            base.OnPreRender(e);
        }
        protected override void CreateChildControls()
        {
            // The whole editor is one LiteralControl. The toggles and Text are read at the moment
            // child controls are created, and later changes to either do not reach this literal.
            Controls.Add(new LiteralControl(WriteEditorHtmlCode()));
        }

        /// <summary>
        /// Builds the editor as three toolbar tables above an iframe editing surface, followed by a
        /// strip with mode tabs and resize links. Each optional button is appended only when its
        /// toggle field is true, and every other button is always emitted.
        /// </summary>
        private string WriteEditorHtmlCode()
        {
            System.Text.StringBuilder EditorHtmlCode = new System.Text.StringBuilder();
            EditorHtmlCode.Append("<table width=\"100%\" height=\"100%\" align=\"center\" cellspacing=\"0\" cellpadding=\"0\">\r\n");
            EditorHtmlCode.Append("<tr><td valign=\"top\">\r\n");
            EditorHtmlCode.Append("</td><td>");
            // The id and name "Body" are fixed, and LoadPostData reads postCollection["Body"]
            // directly. HtmlEncode escapes quotes, angle brackets and ampersands, so content such
            // as a"b<c> cannot break out of the value attribute.
            EditorHtmlCode.Append("<input type=\"hidden\" name=\"Body\" id=\"Body\" value=\"").Append(HttpUtility.HtmlEncode(this.Text)).Append("\"/>\r\n");
            EditorHtmlCode.Append("<div id=\"menuDiv\" style=\"Z-INDEX: 1000; VISIBILITY: hidden; width: 1px; POSITION: absolute; HEIGHT: 1px; BACKGROUND-COLOR: #9cc5f8\"></div>\r\n");
            EditorHtmlCode.Append("<div id=\"WBTB_divTemp\" style=\"VISIBILITY: hidden; OVERFLOW: hidden; POSITION: absolute; width: 1px; HEIGHT: 1px\"></div>\r\n");
            EditorHtmlCode.Append("<table id=\"WBTB_Container\" class=\"WBTB_Body\" oncontextmenu=\"event.returnValue=false;\" width=\"100%\" height=\"300\" cellpadding=\"3\" cellspacing=\"0\" border=\"0\">\r\n");
            EditorHtmlCode.Append("<tr id=\"WBTB_Toolbars\">\r\n");
            EditorHtmlCode.Append("<td valign=\"top\">\r\n<table cellpadding=\"0\" cellspacing=\"0\">\r\n");
            EditorHtmlCode.Append("<tr class=\"yToolbar\">\r\n<td class=\"WBTB_BtnMenu\" language=\"javascript\" onclick=\"ShowMenu(WBTB_menu_para,200)\"><img class=\"WBTB_Ico\" src=\"TextEditor/Images/paragraph.gif\" width=\"100\" height=\"16\" alt=\"段落格式\"/></td>\r\n");
            EditorHtmlCode.Append("<td class=\"WBTB_BtnMenu\" language=\"javascript\" onclick=\"ShowMenu(WBTB_menu_font,300)\"><img class=\"WBTB_Ico\" src=\"TextEditor/Images/font.gif\" width=\"70\" height=\"16\" alt=\"字体\"/></td>\r\n");
            EditorHtmlCode.Append("<td class=\"WBTB_BtnMenu\" language=\"javascript\" onclick=\"ShowMenu(WBTB_menu_size,300)\"><img class=\"WBTB_Ico\" src=\"TextEditor/Images/size.gif\" width=\"70\" height=\"16\" alt=\"字号\"/></td>\r\n");
            EditorHtmlCode.Append("<td class=\"WBTB_BtnMenu\" language=\"javascript\" onclick=\"ShowMenu(WBTB_menu_symbols,120)\"><img class=\"WBTB_Ico\" src=\"TextEditor/Images/symbols.gif\" width=\"90\" height=\"16\" alt=\"符号\"/></td>\r\n");
            EditorHtmlCode.Append("<td class=\"WBTB_Btn\" language=\"javascript\" onclick=\"WBTB_foreColor();\"><img class=\"WBTB_Ico\" src=\"TextEditor/Images/fgcolor.gif\" width=\"16\" height=\"16\" unselectable=\"on\" alt=\"字体颜色\"/></td>\r\n");
            EditorHtmlCode.Append("<td class=\"WBTB_Btn\" language=\"javascript\" onclick=\"WBTB_backColor();\"><img class=\"WBTB_Ico\" src=\"TextEditor/Images/fbcolor.gif\" width=\"16\" height=\"16\" unselectable=\"on\" alt=\"字体背景颜色\"/></td>\r\n");
            EditorHtmlCode.Append("<td><img src=\"TextEditor/Images/separator.gif\" alt=\"\"/></td>\r\n<td class=\"WBTB_Btn\" language=\"javascript\" onclick=\"WBTB_replace()\"><img class=\"WBTB_Ico\" src=\"TextEditor/Images/replace.gif\" width=\"16\" height=\"16\" alt=\"替换\"/></td>\r\n");
            EditorHtmlCode.Append("<td class=\"WBTB_Btn\" language=\"javascript\" onclick=\"WBTB_CleanCode()\"><img class=\"WBTB_Ico\" src=\"TextEditor/Images/cleancode.gif\" width=\"16\" height=\"16\" alt=\"清理代码\"/></td>\r\n");
            // The upload button is appended only when UploadFile was set. The separator after it
            // is appended either way, so the help button keeps its place in the first toolbar.
            if (bUploadFile)
                EditorHtmlCode.Append("<td class=\"WBTB_Btn\" language=\"javascript\" onclick=\"OpenUpload()\"><img class=\"WBTB_Ico\" src=\"TextEditor/Images/upload.gif\" width=\"16\" height=\"16\" alt=\"上传文件\"/></td>\r\n");
            EditorHtmlCode.Append("<td><img src=\"TextEditor/Images/separator.gif\"/></td>\r\n");
            EditorHtmlCode.Append("<td class=\"WBTB_Btn\" language=\"javascript\" onclick=\"WBTB_help();\"><img class=\"WBTB_Ico\" src=\"TextEditor/Images/help.gif\" width=\"16\" height=\"16\" unselectable=\"on\" alt=\"帮助\"/></td>\r\n");
            EditorHtmlCode.Append("</tr>\r\n</table>\r\n");
            EditorHtmlCode.Append("<table cellpadding=\"0\" cellspacing=\"0\" >\r\n");
            EditorHtmlCode.Append("<tr class=\"yToolbar\" id=\"ExtToolbar\">\r\n");
            EditorHtmlCode.Append("<td class=\"WBTB_Btn\" language=\"javascript\" onclick=\"WBTB_format1('selectAll');\"><img class=\"WBTB_Ico\" src=\"TextEditor/Images/selectAll.gif\" width=\"16\" height=\"16\" unselectable=\"on\" alt=\"全选\"/></td>\r\n");
            EditorHtmlCode.Append("<td class=\"WBTB_Btn\" language=\"javascript\" onclick=\"WBTB_format1('cut');\"><img class=\"WBTB_Ico\" src=\"TextEditor/Images/cut.gif\" width=\"16\" height=\"16\" unselectable=\"on\" alt=\"剪切\"/></td>\r\n");
            EditorHtmlCode.Append("<td class=\"WBTB_Btn\" language=\"javascript\" onclick=\"WBTB_format1('copy');\"><img class=\"WBTB_Ico\" src=\"TextEditor/Images/copy.gif\" width=\"16\" height=\"16\" unselectable=\"on\" alt=\"复制\"/></td>\r\n");
            EditorHtmlCode.Append("<td class=\"WBTB_Btn\" language=\"javascript\" onclick=\"WBTB_format1('paste');\"><img class=\"WBTB_Ico\" src=\"TextEditor/Images/paste.gif\" width=\"16\" height=\"16\" unselectable=\"on\" alt=\"粘贴\"/></td>\r\n");
            EditorHtmlCode.Append("<td class=\"WBTB_Btn\" language=\"javascript\" onclick=\"WBTB_pasteText();\"><img class=\"WBTB_Ico\" src=\"TextEditor/Images/pastetext.gif\" width=\"16\" height=\"16\" unselectable=\"on\" alt=\"粘贴纯文本\"/></td>\r\n");
            EditorHtmlCode.Append("<td class=\"WBTB_Btn\" language=\"javascript\" onclick=\"WBTB_pasteWord();\"><img class=\"WBTB_Ico\" src=\"TextEditor/Images/pasteword.gif\" width=\"16\" height=\"16\" unselectable=\"on\" alt=\"从MSWord粘贴\"/></td>\r\n");
            EditorHtmlCode.Append("<td><img src=\"TextEditor/Images/separator.gif\" alt=\"\"/></td>\r\n");
            EditorHtmlCode.Append("<td class=\"WBTB_Btn\" language=\"javascript\" onclick=\"WBTB_format1('undo');\"><img class=\"WBTB_Ico\" src=\"TextEditor/Images/undo.gif\" width=\"16\" height=\"16\" unselectable=\"on\" alt=\"撤消\"/></td>\r\n");
            EditorHtmlCode.Append("<td class=\"WBTB_Btn\" language=\"javascript\" onclick=\"WBTB_format1('redo');\"><img class=\"WBTB_Ico\" src=\"TextEditor/Images/redo.gif\" width=\"16\" height=\"16\" unselectable=\"on\" alt=\"恢复\"/></td>\r\n");
            EditorHtmlCode.Append("<td><img src=\"TextEditor/Images/separator.gif\" alt=\"\"/></td>\r\n");
            EditorHtmlCode.Append("<td class=\"WBTB_Btn\" language=\"javascript\" onclick=\"WBTB_insertTable()\"><img class=\"WBTB_Ico\" src=\"TextEditor/Images/table.gif\" width=\"16\" height=\"16\" unselectable=\"on\" alt=\"插入表格\"/></td>\r\n");
            EditorHtmlCode.Append("<td class=\"WBTB_BtnMenu\" Language=\"javascript\" onclick=\"ShowMenu(WBTB_menu_table,100)\"><img class=\"WBTB_Ico\" src=\"TextEditor/Images/menu.gif\" width=\"8\" height=\"16\" alt=\"\"/></td>\r\n");
            EditorHtmlCode.Append("<td class=\"WBTB_Btn\" title=\"\" language=\"javascript\" onclick=\"WBTB_showGridlines();\"><img class=\"WBTB_Ico\" src=\"TextEditor/Images/gridline.gif\" width=\"16\" height=\"16\" unselectable=\"on\" alt=\"显示/隐藏表格边框\"/></td>\r\n");
            EditorHtmlCode.Append("<td><img src=\"TextEditor/Images/separator.gif\" alt=\"\"/></td>\r\n");
            EditorHtmlCode.Append("<td class=\"WBTB_Btn\" language=\"javascript\" onclick=\"WBTB_href();\"><img class=\"WBTB_Ico\" src=\"TextEditor/Images/wlink.gif\" width=\"18\" height=\"18\" unselectable=\"on\" alt=\"插入超级链接\"/></td>\r\n");
            EditorHtmlCode.Append("<td class=\"WBTB_Btn\" language=\"javascript\" onclick=\"WBTB_format1('Unlink');\"><img class=\"WBTB_Ico\" src=\"TextEditor/Images/unlink.gif\" width=\"16\" height=\"16\" unselectable=\"on\" alt=\"去掉超级链接\"/></td>\r\n");
            // The insert-image button sits between the unlink and horizontal-rule buttons, so
            // turning it off closes the gap rather than leaving an empty cell.
            if (bInsertImage)
                EditorHtmlCode.Append("<td class=\"WBTB_Btn\" language=\"javascript\" onclick=\"WBTB_img();\"><img class=\"WBTB_Ico\" src=\"TextEditor/Images/img.gif\" width=\"16\" height=\"16\" unselectable=\"on\" alt=\"插入图片\"/></td>\r\n");
            EditorHtmlCode.Append("<td class=\"WBTB_Btn\" language=\"javascript\" onclick=\"WBTB_format('InsertHorizontalRule')\"><img class=\"WBTB_Ico\" src=\"TextEditor/Images/hr.gif\" width=\"16\" height=\"16\" unselectable=\"on\" alt=\"插入水平线\"/></td>\r\n");
            EditorHtmlCode.Append("<td class=\"WBTB_Btn\" language=\"javascript\" onclick=\"WBTB_InsertHtml('<br/>');\"><img class=\"WBTB_Ico\" src=\"TextEditor/Images/br.gif\" width=\"16\" height=\"16\" unselectable=\"on\" alt=\"插入换行\"/></td>\r\n");
            EditorHtmlCode.Append("<td><img src=\"TextEditor/Images/separator.gif\" alt=\"\"/></td>\r\n");
            // The Flash, Windows Media and Real Media toggles are independent of each other. Any
            // combination can be rendered, and the trailing empty cell is written even when all
            // three are off.
            if (bInsertFlash)
                EditorHtmlCode.Append("<td class=\"WBTB_Btn\" language=\"javascript\" onclick=\"WBTB_forswf()\" ><img class=\"WBTB_Ico\" src=\"TextEditor/Images/swf.gif\" width=\"16\" height=\"16\" unselectable=\"on\" alt=\"插入Flash\"/></td>\r\n");
            if (bWindowMediaPlayer)
                EditorHtmlCode.Append("<td class=\"WBTB_Btn\" language=\"javascript\" onclick=\"WBTB_forwmv()\"><img class=\"WBTB_Ico\" src=\"TextEditor/Images/wmv.gif\" width=\"16\" height=\"16\" unselectable=\"on\" alt=\"插入Windows Media\"/></td>\r\n");
            if (bRealPlayer)
                EditorHtmlCode.Append("<td class=\"WBTB_Btn\" language=\"javascript\" onclick=\"WBTB_forrm()\"><img class=\"WBTB_Ico\" src=\"TextEditor/Images/rm.gif\" width=\"16\" height=\"16\" unselectable=\"on\" alt=\"插入Real Media\"/></td>\r\n");
            EditorHtmlCode.Append("<td></td>\r\n");
            EditorHtmlCode.Append("</tr>\r\n");
            EditorHtmlCode.Append("</table>\r\n");
            EditorHtmlCode.Append("<table cellpadding=\"0\" cellspacing=\"0\">\r\n");
            EditorHtmlCode.Append("<tr class=\"yToolbar\">\r\n");
            EditorHtmlCode.Append("<td class=\"WBTB_Btn\" language=\"javascript\" onclick=\"WBTB_format('bold');\"><img class=\"WBTB_Ico\" src=\"TextEditor/Images/bold.gif\" width=\"16\" height=\"16\" unselectable=\"on\" alt=\"加粗\"/></td>\r\n");
            EditorHtmlCode.Append("<td class=\"WBTB_Btn\" language=\"javascript\" onclick=\"WBTB_format('italic');\"><img class=\"WBTB_Ico\" src=\"TextEditor/Images/italic.gif\" width=\"16\" height=\"16\" unselectable=\"on\" alt=\"斜体\"/></td>\r\n");
            EditorHtmlCode.Append("<td class=\"WBTB_Btn\" language=\"javascript\" onclick=\"WBTB_format('underline');\"><img class=\"WBTB_Ico\" src=\"TextEditor/Images/underline.gif\" width=\"16\" height=\"16\" unselectable=\"on\" alt=\"下划线\"/></td>\r\n");
            EditorHtmlCode.Append("<td class=\"WBTB_Btn\" language=\"javascript\" onclick=\"WBTB_format('strikethrough');\"><img class=\"WBTB_Ico\" src=\"TextEditor/Images/strikethrough.gif\" width=\"16\" height=\"16\" unselectable=\"on\" alt=\"删除线\"/></td>\r\n");
            EditorHtmlCode.Append("<td><img src=\"TextEditor/Images/separator.gif\"/></td>\r\n");
            EditorHtmlCode.Append("<td class=\"WBTB_Btn\" language=\"javascript\" onclick=\"WBTB_format('superscript');\"><img class=\"WBTB_Ico\" src=\"TextEditor/Images/superscript.gif\" width=\"16\" height=\"16\" unselectable=\"on\" alt=\"上标\"/></td>\r\n");
            EditorHtmlCode.Append("<td class=\"WBTB_Btn\" language=\"javascript\" onclick=\"WBTB_format('subscript');\"><img class=\"WBTB_Ico\" src=\"TextEditor/Images/subscript.gif\" width=\"16\" height=\"16\" unselectable=\"on\" alt=\"下标\"/></td>\r\n");
            EditorHtmlCode.Append("<td class=\"WBTB_Btn\" language=\"javascript\" onclick=\"WBTB_format1('RemoveFormat');\"><img class=\"WBTB_Ico\" src=\"TextEditor/Images/removeformat.gif\" width=\"16\" height=\"16\" unselectable=\"on\" alt=\"取消格式\"/>\r\n");
            EditorHtmlCode.Append("</td>\r\n");
            EditorHtmlCode.Append("<td><img src=\"TextEditor/Images/separator.gif\" alt=\"\"/></td>\r\n");
            EditorHtmlCode.Append("<td class=\"WBTB_Btn\" name=\"Justify\" language=\"javascript\" onclick=\"WBTB_format('justifyleft');\"><img class=\"WBTB_Ico\" src=\"TextEditor/Images/aleft.gif\" width=\"16\" height=\"16\" unselectable=\"on\" alt=\"左对齐\"/></td>\r\n");
            EditorHtmlCode.Append("<td class=\"WBTB_Btn\" name=\"Justify\" language=\"javascript\" onclick=\"WBTB_format('justifycenter');\"><img class=\"WBTB_Ico\" src=\"TextEditor/Images/center.gif\" width=\"16\" height=\"16\" unselectable=\"on\" alt=\"居中\"/></td>\r\n");
            EditorHtmlCode.Append("<td class=\"WBTB_Btn\" name=\"Justify\" language=\"javascript\" onclick=\"WBTB_format('justifyright');\"><img class=\"WBTB_Ico\" src=\"TextEditor/Images/aright.gif\" width=\"16\" height=\"16\" unselectable=\"on\" alt=\"右对齐\"/></td>\r\n");
            EditorHtmlCode.Append("<td><img src=\"TextEditor/Images/separator.gif\" alt=\"\"/></td>\r\n");
            EditorHtmlCode.Append("<td class=\"WBTB_Btn\" language=\"javascript\" onclick=\"WBTB_format('insertorderedlist');\"><img class=\"WBTB_Ico\" src=\"TextEditor/Images/numlist.gif\" width=\"16\" height=\"16\" unselectable=\"on\" alt=\"编号\"/></td>\r\n");
            EditorHtmlCode.Append("<td class=\"WBTB_Btn\" language=\"javascript\" onclick=\"WBTB_format('insertunorderedlist');\"><img class=\"WBTB_Ico\" src=\"TextEditor/Images/bullist.gif\" width=\"16\" height=\"16\" unselectable=\"on\" alt=\"项目符号\"/></td>\r\n");
            EditorHtmlCode.Append("<td class=\"WBTB_Btn\" language=\"javascript\" onclick=\"WBTB_format('outdent');\"><img class=\"WBTB_Ico\" src=\"TextEditor/Images/outdent.gif\" width=\"16\" height=\"16\" unselectable=\"on\" alt=\"减少缩进量\"/></td>\r\n");
            EditorHtmlCode.Append("<td class=\"WBTB_Btn\" language=\"javascript\" onclick=\"WBTB_format('indent');\"><img class=\"WBTB_Ico\" src=\"TextEditor/Images/indent.gif\" width=\"16\" height=\"16\" unselectable=\"on\" alt=\"增加缩进量\"/></td>\r\n");
            EditorHtmlCode.Append("<td><img src=\"TextEditor/Images/separator.gif\" alt=\"\"/></td>\r\n");
            // The split-page button inserts SPLIT_TEXT through WBTB_InsertHtml. For the constant
            // "[SPLITPAGE]" the emitted handler is WBTB_InsertHtml('[SPLITPAGE]');.
            if (bCode)
                EditorHtmlCode.Append("<td class=\"WBTB_Btn\" language=\"javascript\" onclick=\"WBTB_code()\"><img class=\"WBTB_Ico\" src=\"TextEditor/Images/code.gif\" width=\"16\" height=\"16\" alt=\"插入代码\"/></td>\r\n");
            if (bSplitPage)
                EditorHtmlCode.Append("<td class=\"WBTB_Btn\" language=\"javascript\" onclick=\"WBTB_InsertHtml('").Append(SPLIT_TEXT).Append("');\"><img class=\"WBTB_Ico\" src=\"TextEditor/Images/insertpage.gif\" width=\"40\" height=\"16\" unselectable=\"on\" alt=\"插入分页\"/></td>\r\n");
            EditorHtmlCode.Append("</tr>\r\n");
            EditorHtmlCode.Append("</table>\r\n");
            EditorHtmlCode.Append("</td>\r\n</tr>\r\n<tr>\r\n<td height=\"300\" valign=\"top\">\r\n");
            // The iframe's onblur passes the id "Body" to WBTB_CopyData. Whatever the client
            // script leaves in that hidden field is what LoadPostData reads back as the new Text.
            EditorHtmlCode.Append("<input type=\"hidden\" id=\"richtext\" name=\"richtext\"/><iframe class=\"WBTB_Composition\" id=\"WBTB_Composition\" onblur=\"WBTB_CopyData('Body');\"  marginheight=\"5\" marginwidth=\"5\" width=\"100%\" height=\"270\"></iframe>\r\n</td>\r\n");
            EditorHtmlCode.Append("</tr>\r\n");
            EditorHtmlCode.Append("<tr>\r\n<td valign=\"bottom\">\r\n");
            // Design and HTML tabs call WBTB_setMode only when WBTB_bTextMode does not already
            // match the clicked tab, so clicking the active tab does nothing.
            EditorHtmlCode.Append("<table cellpadding=\"0\" cellspacing=\"0\" border=\"0\" width=\"100%\"><TR><td width=\"10\">&nbsp;</td><td CLASS=\"WBTB_TabOn\" id=\"WBTB_TabDesign\" onClick=\"if (WBTB_bTextMode) {WBTB_setMode();}\" unselectable=\"on\" width='60'><img unselectable=\"on\" src=\"TextEditor/Images/mode.design.gif\" align=\"absmiddle\" width=\"21\" height=\"20\" alt=\"\"/>&nbsp;设计</td><td style=\"width:10px\"></td><td CLASS=\"WBTB_TabOff\" id=\"WBTB_TabHtml\" onClick=\"if (!WBTB_bTextMode) {WBTB_setMode();}\" unselectable=\"on\" width='60'><img unselectable=\"on\" src=\"TextEditor/Images/mode.html.gif\" align=\"absmiddle\" width=\"21\" height=\"20\" alt=\"\"/>&nbsp;HTML</td>\r\n");
            EditorHtmlCode.Append("<td style=\"width:10px\">\r\n</td>\r\n");
            EditorHtmlCode.Append("<td CLASS=\"WBTB_TabOff\" id=\"WBTB_TabView\" onClick=\"WBTB_View();\" unselectable=\"on\" width='60'><img unselectable=\"on\" src=\"TextEditor/Images/mode.view.gif\" align=\"absmiddle\" width=\"20\" height=\"20\" alt=\"\"/>&nbsp;预览</td>\r\n");
            EditorHtmlCode.Append("<td width='30'>\r\n");
            EditorHtmlCode.Append("</td>\r\n");
            // The step of 270 passed to WBTB_Size matches the iframe's initial height of 270. One
            // click on minus passes -270 and one click on plus passes 270.
            EditorHtmlCode.Append("<td align=\"right\"><a href=\"javascript:WBTB_Size(-270)\"><img src=\"TextEditor/Images/minus.gif\" unselectable=\"on\" border=\"0\" alt=\"\"/></a> <a href=\"javascript:WBTB_Size(270)\"><img src=\"TextEditor/Images/plus.gif\" unselectable=\"on\" border=\"0\" alt=\"\"/></a></td><td width=\"20\"></td></TR></TABLE></td></tr></table>\r\n");
            EditorHtmlCode.Append("</td>\r\n</tr>\r\n</table>\r\n");

            // The init script is appended after the hidden field, so the Body element already
            // exists in the page when WBTB_InitDocument runs with that id and the charset name.
            EditorHtmlCode.Append("<script type=\"text/javascript\" language=\"javascript\">WBTB_InitDocument('Body','GB2312');</script>\r\n");
            return EditorHtmlCode.ToString();
        }

        /// <summary>
        /// Returns the ClientID of the nearest ancestor HtmlForm and throws if none is found. For a
        /// tree Page &gt; HtmlForm &gt; Panel &gt; TextEditor, the direct-parent check fails on
        /// Panel, the loop then moves to HtmlForm and returns its ClientID.
        /// </summary>
        private string GetFormClientID()
        {
            if (this.IsHtmlForm(this.Parent))
            {
                return this.Parent.ClientID;
            }
            Control c = this.Parent;
            // The loop steps to the parent before testing, because the direct parent was already
            // checked above. When c becomes null, IsHtmlForm(null) is false because the is-check
            // fails on null, and the loop ends on the null test.
            while (c != null)
            {
                c = c.Parent;
                if (this.IsHtmlForm(c))
                {
                    return c.ClientID;
                }
            }
            // This also runs when Parent itself is null, since the first check then fails and the
            // loop body never executes. In the message, {0} is the control's ID and {1} is its
            // full type name.
            throw new Exception(string.Format("类型“{1}”的控件“{0}”必须放在具有 runat=server 的窗体标记内。", this.ID, this.GetType().ToString()));
        }

        private bool IsHtmlForm(Control c)
        {
            // Using "is" means subclasses of HtmlForm also count as a form.
            return (c is HtmlForm);
        }


        #region IPostBackDataHandler 成员

        /// <summary>
        /// Called by the framework after LoadPostData returns true. It raises nothing, so a change
        /// in content is only visible through Text.
        /// </summary>
        public void RaisePostDataChangedEvent()
        {

        }

        /// <summary>
        /// postDataKey is ignored because the field name is fixed as Body. This runs after view
        /// state is loaded, so StateText holds the value from the previous render, and PostText
        /// holds what the client sent now.
        /// </summary>
        public bool LoadPostData(string postDataKey, NameValueCollection postCollection)
        {
            string StateText = ViewStateText;
            // This is null when the request has no field named Body.
            string PostText = postCollection["Body"];

            // The comparison is ordinal and case-sensitive. When PostText is null, Equals returns
            // false, so Text is set to null and the method returns true. ViewStateText then
            // reports an empty string from that point on.
            if (!StateText.Equals(PostText))
            {
                Text = PostText;
                // Returning true asks the framework to call RaisePostDataChangedEvent later in the
                // page lifecycle.
                return true;
            }
            return false;
        }

        #endregion

        #region IPostBackEventHandler 成员

        /// <summary>
        /// Required by IPostBackEventHandler. A postback aimed at this control is accepted here and
        /// has no effect.
        /// </summary>
        public void RaisePostBackEvent(string eventArgument)
        {

        }

        #endregion
    }
}
