/*
 * Stand-in for the outside client script of the TextEditor control (CALVADOR.Library), which no
 * file of this project holds. It gives each function and variable that the control's markup calls
 * its plainest working form: the WBTB_Composition iframe in design mode, filled from the hidden
 * Body field and copied back to it, formatting through the browser's execCommand, and prompts
 * where the original opened dialogs. There is no upload handler: OpenUpload asks for the file's
 * address and links it.
 */
var WBTB_bTextMode = false;
var WBTB_fieldId = "Body";

function WBTB_doc() {
    return document.getElementById("WBTB_Composition").contentWindow.document;
}

function WBTB_InitDocument(id, charset) {
    WBTB_fieldId = id;
    var doc = WBTB_doc();
    doc.body.innerHTML = document.getElementById(id).value;
    doc.designMode = "on";
    var field = document.getElementById(id);
    // The markup copies back when the iframe loses focus; a submit copies the latest edits too.
    doc.defaultView.addEventListener("blur", function () { WBTB_CopyData(id); });
    // unselectable="on" in the markup keeps the focus in the iframe only in IE; this does it elsewhere.
    document.getElementById("WBTB_Toolbars").addEventListener("mousedown", function (e) { e.preventDefault(); });
    if (field.form) {
        field.form.addEventListener("submit", function () { WBTB_CopyData(id); });
    }
}

function WBTB_html() {
    var body = WBTB_doc().body;
    return WBTB_bTextMode ? body.textContent : body.innerHTML;
}

function WBTB_CopyData(id) {
    document.getElementById(id).value = WBTB_html();
}

function WBTB_format(cmd, value) {
    if (WBTB_bTextMode) {
        alert("请先切换到设计模式。");
        return;
    }
    WBTB_doc().defaultView.focus();
    WBTB_doc().execCommand(cmd, false, value);
    WBTB_CopyData(WBTB_fieldId);
}

function WBTB_format1(cmd) {
    WBTB_format(cmd);
}

function WBTB_InsertHtml(html) {
    WBTB_format("insertHTML", html);
}

function WBTB_ask(text, value) {
    var answer = prompt(text, value || "");
    return answer ? answer : null;
}

function WBTB_escape(text) {
    return text.replace(/&/g, "&amp;").replace(/</g, "&lt;").replace(/>/g, "&gt;").replace(/"/g, "&quot;");
}

function WBTB_foreColor() {
    var color = WBTB_ask("字体颜色(如 #ff0000):", "#");
    if (color) WBTB_format("foreColor", color);
}

function WBTB_backColor() {
    var color = WBTB_ask("字体背景颜色(如 #ffff00):", "#");
    if (color) WBTB_format("hiliteColor", color);
}

function WBTB_replace() {
    var find = WBTB_ask("查找:");
    if (find === null) return;
    var by = prompt("替换为:", "");
    if (by === null) return;
    var body = WBTB_doc().body;
    body.innerHTML = body.innerHTML.split(find).join(by);
    WBTB_CopyData(WBTB_fieldId);
}

function WBTB_CleanCode() {
    var body = WBTB_doc().body;
    body.innerHTML = WBTB_clean(body.innerHTML);
    WBTB_CopyData(WBTB_fieldId);
}

function WBTB_clean(html) {
    return html.replace(/<\/?(font|span|o:p|xml)[^>]*>/gi, "").replace(/\s(class|style|lang)="[^"]*"/gi, "");
}

function WBTB_help() {
    alert("在编辑框中输入内容,用工具栏设置格式;“HTML”查看源代码,“预览”在新窗口显示,“插入分页”插入分页标记。");
}

function WBTB_pasteText() {
    var text = WBTB_ask("粘贴纯文本:");
    if (text !== null) WBTB_format("insertText", text);
}

function WBTB_pasteWord() {
    var html = WBTB_ask("粘贴从 Word 复制的 HTML:");
    if (html !== null) WBTB_InsertHtml(WBTB_clean(html));
}

function WBTB_insertTable() {
    var rows = parseInt(WBTB_ask("行数:", "2"), 10), cols = parseInt(WBTB_ask("列数:", "2"), 10);
    if (!(rows > 0 && cols > 0)) return;
    var html = "<table border=\"1\" cellspacing=\"0\" cellpadding=\"3\">";
    for (var r = 0; r < rows; r++) {
        html += "<tr>" + new Array(cols + 1).join("<td>&nbsp;</td>") + "</tr>";
    }
    WBTB_InsertHtml(html + "</table>");
}

function WBTB_showGridlines() {
    var doc = WBTB_doc(), style = doc.getElementById("WBTB_grid");
    if (style) {
        style.parentNode.removeChild(style);
        return;
    }
    style = doc.createElement("style");
    style.id = "WBTB_grid";
    style.textContent = "table, td { border: 1px dashed #999; }";
    doc.head.appendChild(style);
}

function WBTB_href() {
    var url = WBTB_ask("链接地址:", "http://");
    if (url) WBTB_format("createLink", url);
}

function WBTB_img() {
    var url = WBTB_ask("图片地址:", "http://");
    if (url) WBTB_format("insertImage", url);
}

function WBTB_media(type) {
    var url = WBTB_ask("媒体文件地址:", "http://");
    if (url) WBTB_InsertHtml("<embed src=\"" + WBTB_escape(url) + "\" type=\"" + type + "\" width=\"400\" height=\"300\"/>");
}

function WBTB_forswf() { WBTB_media("application/x-shockwave-flash"); }
function WBTB_forwmv() { WBTB_media("video/x-ms-wmv"); }
function WBTB_forrm() { WBTB_media("audio/x-pn-realaudio-plugin"); }

function WBTB_code() {
    var code = WBTB_ask("代码:");
    if (code !== null) WBTB_InsertHtml("<pre><code>" + WBTB_escape(code) + "</code></pre>");
}

function OpenUpload() {
    var url = WBTB_ask("文件地址:", "http://");
    if (url) WBTB_InsertHtml("<a href=\"" + WBTB_escape(url) + "\">" + WBTB_escape(url) + "</a>");
}

function WBTB_setMode() {
    var body = WBTB_doc().body, html = WBTB_html();
    WBTB_bTextMode = !WBTB_bTextMode;
    if (WBTB_bTextMode) {
        body.textContent = html;
    } else {
        body.innerHTML = html;
    }
    document.getElementById("WBTB_Toolbars").style.visibility = WBTB_bTextMode ? "hidden" : "visible";
    document.getElementById("WBTB_TabDesign").className = WBTB_bTextMode ? "WBTB_TabOff" : "WBTB_TabOn";
    document.getElementById("WBTB_TabHtml").className = WBTB_bTextMode ? "WBTB_TabOn" : "WBTB_TabOff";
}

function WBTB_View() {
    var win = window.open("", "WBTB_Preview");
    win.document.open();
    win.document.write("<html><head><title>预览</title></head><body>" + WBTB_html() + "</body></html>");
    win.document.close();
}

function WBTB_Size(change) {
    var frame = document.getElementById("WBTB_Composition");
    frame.height = Math.max(parseInt(frame.height, 10) + change, 270);
}

/* Menus: each item is a label and the action it applies. */
function WBTB_items(cmd, values) {
    var items = [];
    for (var i = 0; i < values.length; i++) {
        items.push([values[i][0], WBTB_bind(cmd, values[i][1])]);
    }
    return items;
}

function WBTB_bind(cmd, value) {
    return function () { WBTB_format(cmd, value); };
}

var WBTB_menu_para = WBTB_items("formatBlock", [["普通段落", "<p>"], ["标题 1", "<h1>"], ["标题 2", "<h2>"],
    ["标题 3", "<h3>"], ["标题 4", "<h4>"], ["标题 5", "<h5>"], ["标题 6", "<h6>"], ["预定义格式", "<pre>"]]);
var WBTB_menu_font = WBTB_items("fontName", [["宋体", "宋体"], ["黑体", "黑体"], ["楷体", "楷体"],
    ["Arial", "Arial"], ["Courier New", "Courier New"], ["Times New Roman", "Times New Roman"]]);
var WBTB_menu_size = WBTB_items("fontSize", [["1", "1"], ["2", "2"], ["3", "3"], ["4", "4"], ["5", "5"], ["6", "6"], ["7", "7"]]);
var WBTB_menu_symbols = WBTB_items("insertText", [["©", "©"], ["®", "®"], ["™", "™"], ["§", "§"],
    ["°", "°"], ["±", "±"], ["×", "×"], ["÷", "÷"], ["※", "※"], ["→", "→"], ["←", "←"], ["★", "★"]]);
var WBTB_menu_table = [["插入行", function () { WBTB_tableAction("row", 1); }],
    ["插入列", function () { WBTB_tableAction("col", 1); }],
    ["删除行", function () { WBTB_tableAction("row", -1); }],
    ["删除列", function () { WBTB_tableAction("col", -1); }]];

/* Adds (1) or deletes (-1) the row or column of the table cell that holds the cursor. */
function WBTB_tableAction(what, change) {
    var sel = WBTB_doc().getSelection(), cell = sel.anchorNode;
    while (cell && !/^T[DH]$/.test(cell.nodeName)) cell = cell.parentNode;
    if (!cell) {
        alert("请先把光标放在表格中。");
        return;
    }
    var row = cell.parentNode, section = row.parentNode, index = cell.cellIndex, i;
    if (what === "row" && change > 0) {
        var added = section.insertRow(row.sectionRowIndex + 1);
        for (i = 0; i < row.cells.length; i++) added.insertCell(-1).innerHTML = "&nbsp;";
    } else if (what === "row") {
        section.removeChild(row);
    } else {
        for (i = 0; i < section.rows.length; i++) {
            if (change > 0) section.rows[i].insertCell(index + 1).innerHTML = "&nbsp;";
            else if (section.rows[i].cells[index]) section.rows[i].deleteCell(index);
        }
    }
    WBTB_CopyData(WBTB_fieldId);
}

function ShowMenu(menu, width) {
    var div = document.getElementById("menuDiv"), target = window.event ? window.event.currentTarget : null;
    div.innerHTML = "";
    for (var i = 0; i < menu.length; i++) {
        var item = document.createElement("div");
        item.textContent = menu[i][0];
        item.style.cursor = "pointer";
        item.style.padding = "2px 6px";
        item.onclick = WBTB_menuClick(menu[i][1]);
        div.appendChild(item);
    }
    if (target) {
        var rect = target.getBoundingClientRect();
        div.style.left = rect.left + window.pageXOffset + "px";
        div.style.top = rect.bottom + window.pageYOffset + "px";
    }
    div.style.width = width + "px";
    div.style.height = "auto";
    div.style.visibility = "visible";
    if (window.event) window.event.stopPropagation();
}

function WBTB_menuClick(action) {
    return function (e) {
        document.getElementById("menuDiv").style.visibility = "hidden";
        e.stopPropagation();
        action();
    };
}

document.addEventListener("click", function () {
    var div = document.getElementById("menuDiv");
    if (div) div.style.visibility = "hidden";
});
