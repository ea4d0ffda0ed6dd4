// The web console's one script: every page's markup names its action and what it shows (data-*
// attributes); this script calls the actions, renders their JSON (tables, menus, forms, the tree)
// and holds the functions the actions' JSON names (openDetailView, openSettingView, ...).
// Paths are relative to the site's root: the main page sets <base> to it.

var nodes = {};          // tree nodes by id
var currentNodeId = null;
var currentTab = null;   // the tab body a tab page opens in
var mainbody = { lefttree: { selected: null } };   // the selected tree node, as the actions' links name it

function encodeParams(params) {
    var parts = [];
    for (var name in params) {
        if (params[name] !== undefined && params[name] !== null) {
            parts.push(encodeURIComponent(name) + "=" + encodeURIComponent(params[name]));
        }
    }
    return parts.join("&");
}

function decodeParams(text) {
    var params = {};
    if (text) {
        text.split("&").forEach(function (pair) {
            var at = pair.indexOf("=");
            if (at > 0) { params[decodeURIComponent(pair.substring(0, at))] = decodeURIComponent(pair.substring(at + 1)); }
        });
    }
    return params;
}

function merge() {
    var result = {};
    for (var i = 0; i < arguments.length; i++) {
        for (var name in arguments[i] || {}) { result[name] = arguments[i][name]; }
    }
    return result;
}

// Posts the parameters to url; done gets the answer's text (JSON parsed when it is JSON).
// An error answer (the actions' JSON list of messages) is shown; a lost session opens the login page.
// A form given as params.$files (one that uploads files) is sent as multipart, its files with the values.
function request(url, params, done) {
    var xhr = new XMLHttpRequest(), files = params && params.$files, body = new FormData();
    xhr.open("POST", url, true);
    if (files) {
        for (var name in params) { if (name != "$files" && params[name] !== undefined && params[name] !== null) { body.append(name, params[name]); } }
        Array.prototype.forEach.call(files.querySelectorAll("input[type=file]"), function (input) {
            Array.prototype.forEach.call(input.files, function (file) { body.append(input.name, file); });
        });
    } else {
        xhr.setRequestHeader("Content-Type", "application/x-www-form-urlencoded");
        body = encodeParams(params || {});
    }
    xhr.setRequestHeader("x-prototype-version", "1.0");
    xhr.onreadystatechange = function () {
        if (xhr.readyState != 4) { return; }
        var answer = xhr.responseText, json = null;
        try { json = JSON.parse(answer); } catch (e) { json = null; }
        if (xhr.status != 200) {
            if (xhr.status == 401 || /unauthorized/i.test(answer)) { location.href = "Login.aspx"; return; }
            showError(json || [{ Message: xhr.status + " " + xhr.statusText }], xhr.status);
            return;
        }
        if (done) { done(json !== null ? json : answer); }
    };
    xhr.send(body);
}

// The error page of the status (Common/ErrorPage: 403, 404, else 500 with the messages) shows in
// the error area of the page.
function showError(errors, status) {
    var box = document.getElementById("error");
    if (!document.getElementById("detail")) {
        // The login page: no session to show the error page with.
        box.innerHTML = errors.map(function (e) { return "<div>" + escapeHtml(e.Message) + "</div>"; }).join("");
        return;
    }
    var page = status == 403 || status == 404 ? status : 500;
    request("Common/ErrorPage/" + page + ".aspx", { error: JSON.stringify(errors) }, function (html) { box.innerHTML = html; });
}

function clearError() {
    var box = document.getElementById("error");
    if (box) { box.innerHTML = ""; }
}

function escapeHtml(text) {
    return String(text === null || text === undefined ? "" : text)
        .replace(/&/g, "&amp;").replace(/</g, "&lt;").replace(/>/g, "&gt;").replace(/"/g, "&quot;");
}

// ---- Login page ----

function login(form) {
    request("Login.aspx", { action: "login", userName: form.userName.value, password: form.password.value }, function (answer) {
        if (answer && answer.access) {
            location.href = "Common/MainPage/Body.aspx";
        } else {
            document.getElementById("loginerror").style.display = "block";
        }
    });
    return false;
}

function logout() {
    request("Login.aspx", { action: "logout" }, function () { location.href = "Login.aspx"; });
}

// ---- Main page: perspectives (Top), tree (BodyAction), detail area (DetailAction) ----

function openMainPage() {
    loadTop();
    loadTree(true);
}

function loadTop() {
    request("Common/MainPage/Top.aspx", {}, function (html) { document.getElementById("top").innerHTML = html; });
}

function changePerspective(name, then) {
    request("Common/MainPage/Action/TopAction.aspx", { PerspectiveName: name }, function () {
        loadTop();
        loadTree(!then, then);
    });
}

function changePerspectiveAndOpenDetailView(name, id, open, refresh, options) {
    changePerspective(name, function () { (open || openDetailView)(id, null, refresh, options); });
}

function loadTree(openSelected, then) {
    request("Common/MainPage/Action/BodyAction.aspx", { action: "RefreshTree" }, function (answer) {
        nodes = {};
        var tree = answer.tree;
        var box = document.getElementById("tree");
        box.innerHTML = "<ul>" + renderNode(tree.rootnode) + "</ul>";
        currentNodeId = tree.selected;
        if (openSelected && tree.selected) { openDetailView(tree.selected); }
        if (then) { then(); }
    });
}

function renderNode(node) {
    nodes[node.id] = node;
    var html = "<li><a id=\"node_" + node.id + "\" href=\"javascript:openDetailView('" + node.id + "')\""
        + (node.title ? " title=\"" + escapeHtml(node.title) + "\"" : "") + ">"
        + (node.icon ? "<img src=\"" + escapeHtml(node.icon) + "\" alt=\"\" />" : "") + escapeHtml(node.text) + "</a>";
    if (node.children && node.children.length) {
        html += "<ul>" + node.children.map(renderNode).join("") + "</ul>";
    }
    return html + "</li>";
}

function markSelected(id) {
    mainbody.lefttree.selected = nodes[id] || { id: id };
    var old = document.querySelector("#tree a.selected");
    if (old) { old.className = ""; }
    var link = document.getElementById("node_" + id);
    if (link) { link.className = "selected"; link.scrollIntoView({ block: "nearest" }); }
}

// Opens a node's detail: DetailAction hands on to the page the node opens (its own, or url), which
// then calls its action for the node.
function openDetailView(id, url, refresh, options) {
    var node = nodes[id];
    currentNodeId = id;
    markSelected(id);
    var params = { action: "show", requestUrl: "true", id: id, openUrl: url || (node ? node.action : null) };
    request("Common/MainPage/Action/DetailAction.aspx", params, function (html) {
        showView(document.getElementById("detail"), html, null, merge({ id: id }, options));
    });
}

function openHostDetailView(groupId, url, refresh, options) {
    openDetailView(options && options.hostId && nodes[options.hostId] ? options.hostId : groupId, url, refresh);
}

// Opens the page of the target that options.type names (hostdetail: a host, its group's node selected) with options.parameters.
var targetPages = { hostdetail: ["Operating/MachineDetail.aspx", "Operating/Action/MachineDetailAction.aspx"] };
function openTargetPage(id, url, refresh, options) {
    currentNodeId = id;
    markSelected(id);
    openSettingView(targetPages[options.type][0], targetPages[options.type][1], { parameters: options.parameters });
}

// A page and its action in the detail area (options.parameters go to the action).
function openSettingView(url, actionUrl, options) {
    openView(document.getElementById("detail"), url, actionUrl, options);
}

// A page and its action in the tab area it was called from.
function openTabPage(url, actionUrl, options) {
    openView(currentTab || document.getElementById("detail"), url, actionUrl, options);
}

// Without a page of its own (url null) the action's answer shows in a plain view.
function openView(box, url, actionUrl, options) {
    var params = merge({ id: currentNodeId }, options && options.parameters);
    if (!url) { showView(box, "<div class=\"view\"></div>", actionUrl, params); return; }
    request(url, {}, function (html) { showView(box, html, actionUrl, params); });
}

// Puts a page's markup in the box and runs its view: the action it names (or actionUrl) with its
// parameters and the given ones.
function showView(box, html, actionUrl, params) {
    clearError();
    box.innerHTML = html;
    var view = box.querySelector(".view");
    if (!view) { return; }
    if (actionUrl) { view.setAttribute("data-action", actionUrl); }
    // data-params: the action's own values; "{name}" stands for the value of that name given here (e.g. vmsId={id}).
    var own = decodeParams(view.getAttribute("data-params"));
    for (var name in own) {
        own[name] = own[name].replace(/\{(\w+)\}/g, function (all, given) { return params && params[given] || ""; });
    }
    view.params = merge(params, own);
    // data-given: an element offered only where the view was opened with that value (the profile form's Save, where a profile was opened).
    Array.prototype.forEach.call(view.querySelectorAll("[data-given]"), function (element) { element.hidden = !view.params[element.getAttribute("data-given")]; });
    bindView(view);
    var tabs = view.querySelector(".tabs");
    if (tabs) { openTab(tabs.querySelector("a")); }
    if (view.getAttribute("data-action")) { runAction(view, {}); }
}

function viewOf(element) {
    while (element && !(element.className && /\bview\b/.test(element.className))) { element = element.parentNode; }
    return element;
}

// Calls the view's action with its parameters and the extra ones, and renders the answer.
function runAction(view, extra, after) {
    var params = merge(view.params, extra);
    request(view.getAttribute("data-action"), params, function (answer) {
        // returnid: the tree node to go back to after the view's change (a released device's parent, the node a register page was opened from).
        if (answer && typeof answer == "object") { render(view, answer); view.returnid = answer.returnid || view.returnid; }
        if (after) { after(answer); }
    });
}

// ---- Tabs: each link names its page (data-view); the page names its action ----

function openTab(link) {
    if (!link) { return; }
    var tabs = link.parentNode, view = viewOf(tabs);
    var links = tabs.querySelectorAll("a");
    for (var i = 0; i < links.length; i++) {
        links[i].className = links[i] == link ? "selected" : "";
        if (links[i] == link && tabs.getAttribute("data-tagcloud")) {
            request("Common/MainPage/Action/SaveSelectedTabPageIdAction.aspx", { action: "saveSelectedIndex",
                selectedTabpageId: i, tagcloudId: tabs.getAttribute("data-tagcloud"), nodeId: view.params.id });
        }
    }
    currentTab = view.querySelector(".tabbody");
    var params = merge(view.params);
    delete params.action;
    openView(currentTab, link.getAttribute("data-view"), link.getAttribute("data-action"), { parameters: params });
}

// ---- Buttons and forms of a view: data-act names the action value they send ----

function bindView(view) {
    var tabLinks = view.querySelectorAll(".tabs a");
    for (var t = 0; t < tabLinks.length; t++) {
        tabLinks[t].onclick = function () { openTab(this); return false; };
    }
    var buttons = view.querySelectorAll("button[data-act]");
    for (var i = 0; i < buttons.length; i++) {
        buttons[i].onclick = function () { act(this); return false; };
    }
    var dialogs = view.querySelectorAll("button[data-dialog]");
    for (var d = 0; d < dialogs.length; d++) {
        dialogs[d].onclick = function () { openDialog(this); return false; };
    }
    var forms = view.querySelectorAll("form[data-act]");
    for (var j = 0; j < forms.length; j++) {
        forms[j].onsubmit = function () { act(this); return false; };
    }
    var charts = view.querySelectorAll("form[data-chart]");
    for (var c = 0; c < charts.length; c++) {
        charts[c].onsubmit = function () { drawCharts(this); return false; };
    }
}

// A performance graph form: posted to the chart page it names (data-chart), whose charts (images
// drawn at the view's width, times in the browser's zone) show in the view's charts area.
function drawCharts(form) {
    var view = viewOf(form);
    var values = formValues(form);
    if (!values) { return; }
    var params = merge(values, { action: "show", graphWidth: view.clientWidth || 640, timezoneOffset: new Date().getTimezoneOffset() });
    clearError();
    request(form.getAttribute("data-chart"), params, function (html) { view.querySelector(".charts").innerHTML = html; });
}

// Sends the button's action value, with the checked rows of its table (data-table, as data-ids
// names them, "selected" by default) and the fields of its form.
function act(element) {
    var view = viewOf(element), extra = { action: element.getAttribute("data-act") };
    var tableKey = element.getAttribute("data-table");
    if (tableKey) {
        var ids = checkedRows(view, tableKey);
        if (!ids.length) { alert("Select one or more rows."); return; }
        // data-part: the part of each row id ("a+b": a pool's machine and its group) that the action reads;
        // data-cell: the value of that cell of each row instead (a datastore's URL-encoded name).
        if (element.hasAttribute("data-part")) { ids = ids.map(function (id) { return id.split("+")[element.getAttribute("data-part")]; }); }
        if (element.hasAttribute("data-cell")) {
            ids = view.querySelector("[data-key='" + tableKey + "']").table.tableModel.rows.filter(function (row) { return ids.indexOf(row.rowId) >= 0; })
                .map(function (row) { return row.cells[element.getAttribute("data-cell")].displayValue; });
        }
        extra[element.getAttribute("data-ids") || "selected"] = ids.join(",");
    }
    var form = element.tagName == "FORM" ? element : element.form;
    if (form) { var values = formValues(form); if (!values) { return; } extra = merge(values, extra); }
    if (form && form.querySelector("input[type=file]")) { extra.$files = form; }
    if (element.getAttribute("data-confirm") && !confirm(element.getAttribute("data-confirm"))) { return; }
    // The answer is shown (the actions answer their lists as they are after the change); data-show
    // asks the view's own action again, data-tree the tree.
    var send = function () {
        clearError();
        runAction(view, extra, function () {
            // A view whose action names a node to go back to opens that node, as a click on it would, once the tree shows the change.
            if (view.returnid) { loadTree(false, function () { openDetailView(view.returnid); }); return; }
            if (element.hasAttribute("data-show")) { runAction(view, {}); }
            if (element.hasAttribute("data-tree")) { loadTree(false); }
            // data-done: what to tell when the action answers nothing to show (a password changed).
            if (element.hasAttribute("data-done")) { alert(element.getAttribute("data-done")); }
        });
    };
    // data-sscapp: the action first names those of the machines that the management server runs on (getSscAppMachineName), to confirm.
    if (!element.hasAttribute("data-sscapp")) { send(); return; }
    request(view.getAttribute("data-action"), merge(view.params, extra, { action: "getSscAppMachineName", actionType: extra.action, $files: null }), function (answer) {
        if (!answer.SscAppName || confirm("The management server runs on " + answer.SscAppName + ". Go on?")) { send(); }
    });
}

// A button with data-dialog opens the view's hidden form whose action (data-act) it names, for the checked rows of the button's
// table, which go in the form's field that the form's data-ids names ("selected" by default). A form with data-open is filled
// first by the answer of that check action (sent the rows as "selected", with the form's data-params), and opens only when
// the answer holds the value that its data-need names.
function openDialog(button) {
    var view = viewOf(button), form = view.querySelector("form[data-act='" + button.getAttribute("data-dialog") + "']");
    var ids = checkedRows(view, button.getAttribute("data-table")).join(","), check = form.getAttribute("data-open"), need = form.getAttribute("data-need");
    if (!ids) { alert("Select one or more rows."); return; }
    form[form.getAttribute("data-ids") || "selected"].value = ids;
    if (!check) { form.hidden = false; return; }
    clearError();
    request(view.getAttribute("data-action"), merge(view.params, decodeParams(form.getAttribute("data-params")), { action: check, selected: ids }), function (answer) {
        if (need && !(answer && answer[need])) { alert("Not possible for the selected rows."); return; }
        render(form, answer);
        form.hidden = false;
    });
}

// A fieldset with data-join sends its fields' values as one, joined by that separator (nothing when
// its text fields are empty; several of one name as one list, as other fields of one name).
function formValues(form) {
    var values = {};
    for (var i = 0; i < form.elements.length; i++) {
        // A menu of several choices sends those chosen as one list.
        var field = form.elements[i], value = field.tagName == "SELECT" && field.multiple ? Array.prototype.filter.call(field.options, function (o) { return o.selected; }).map(function (o) { return o.value; }).join(",") : field.value;
        // data-rows without data-join: parallel lists (a firewall profile's rules), each field sending its value of every row, the typed one's in its place
        // (a blank field its placeholder: the action drops empty list entries).
        if (field.tagName == "FIELDSET" && field.hasAttribute("data-rows") && !field.hasAttribute("data-join")) {
            var typedRow = Array.prototype.some.call(field.querySelectorAll("input[type=text]"), function (part) { return part.value; });
            listEntries(form, field, typedRow ? Array.prototype.map.call(field.elements, function (part) { return part.value || part.placeholder || ""; }).join("|") : null).forEach(function (entry) {
                entry.split("|").forEach(function (part, k) { var name = field.elements[k].name; values[name] = values[name] !== undefined ? values[name] + "," + part : part; });
            });
            continue;
        }
        if (!field.name || field.disabled || field.type == "file" || field.parentNode.closest("fieldset[data-join], fieldset[data-rows]")) { continue; }
        if ((field.type == "checkbox" || field.type == "radio") && !field.checked) { continue; }
        // data-time: a date typed as the console shows dates, sent as the milliseconds since 1970 that the actions read;
        // one that cannot be read is told, and the form is not sent (null).
        if (field.hasAttribute("data-time") && value) {
            value = parseTime(value);
            if (isNaN(value)) { alert("\"" + field.value + "\" is not a date: type it as yyyy/MM/dd HH:mm:ss, e.g. " + formatTime(Date.now()) + "."); field.focus(); return null; }
        }
        // The checked rows of a table with data-decode (a graph's indicators, whose row ids are their URL-encoded titles) send the titles.
        if (field.closest("table[data-decode]")) { value = decodeURIComponent(value.replace(/\+/g, " ")); }
        if (field.hasAttribute("data-join")) {
            var parts = Array.prototype.map.call(field.elements, function (part) { return field.hasAttribute("data-encode") ? encodeURIComponent(part.value) : part.value; });
            var typed = Array.prototype.some.call(field.querySelectorAll("input[type=text]"), function (part) { return part.value; });
            // data-rows: the list is sent whole, the entries of that table's rows, the one being edited (editListRow) in the fields' place.
            var list = listEntries(form, field, typed ? parts.join(field.getAttribute("data-join")) : null);
            if (!list.length) { continue; }
            value = list.join(",");
        }
        values[field.name] = values[field.name] !== undefined ? values[field.name] + "," + value : value;
    }
    return values;
}

// The rows of the table a fieldset names (data-rows) as its entries, the fields' entry in place of the row they edit, else after them.
function listEntries(form, fieldset, entry) {
    var key = fieldset.getAttribute("data-rows"), table = key && viewOf(form) && viewOf(form).querySelector("[data-key='" + key + "']"), edited = false;
    var list = (table && table.table ? table.table.tableModel.rows || [] : []).map(function (row) {
        if (entry !== null && row === fieldset.editing && !edited) { edited = true; return entry; }
        return rowEntry(key, row);
    });
    return edited || entry === null ? list : list.concat([entry]);
}

// A row of the network form's lists as its save reads it: a VLAN (switch name, kind and id, VLAN name, id and type, URL-encoded),
// an interface (name, address/prefix, netmask, connected device), a route (destination/prefix, netmask, next hop), an address range (name,
// first and last address, use, and IPv4's monitored flag and public addresses, URL-encoded), a firewall profile's rule (number, protocol,
// source address and port, destination address and port, handling; a blank port is 0), a virtual bridge or packet filter rule (its row id).
function rowEntry(key, row) {
    var c = row.cells, text = function (i) { return c[i].text || ""; }, shown = function (i) { return c[i].displayValue || ""; };
    switch (key) {
        case "vlanlisttable": return [shown(0), shown(1), "", text(2), text(3), shown(4)].map(encodeURIComponent).join("|");
        case "intlisttable": return [text(0), text(1), shown(1), text(2)].join("|");
        case "roulisttable": return [text(0), shown(0), text(1)].join("|");
        case "iprangelisttable": case "ipv6rangelisttable":
            return [text(0), text(1), text(2), shown(3)].concat(key == "iprangelisttable" ? shown(4).split("|") : []).map(encodeURIComponent).join("|");
        case "packetfiltertable": return [shown(0), shown(1), text(2), text(3) || "0", text(4), text(5) || "0", shown(6)].join("|");
        default: return row.rowId;
    }
}

function checkedRows(view, key) {
    var ids = [];
    var boxes = view.querySelectorAll("[data-key='" + key + "'] input.rowcheck");
    for (var i = 0; i < boxes.length; i++) {
        if (boxes[i].checked) { ids.push(boxes[i].value); }
    }
    return ids;
}

// ---- Rendering an action's JSON ----

// Each value goes to the element of the view that names its key (data-key); tables, property
// tables and menus that the markup does not name are shown after the others.
function render(view, answer) {
    for (var key in answer) {
        var value = answer[key];
        // A value that holds others (as a VM's network, its NICs' menus): the elements named "key.part" show its parts.
        if (value && typeof value == "object" && !value.tableModel && !("menuitems" in value) && !Array.isArray(value)) {
            var parts = {};
            for (var part in value) { parts[key + "." + part] = value[part]; }
            render(view, parts);
        }
        // data-key="!key": an element shown only where the action answers its key false (the VM page's Manage, isvmmanaged false).
        var unless = view.querySelector("[data-key='!" + key + "']");
        if (unless) { unless.hidden = String(value).toLowerCase() === "true"; }
        // An element may name several keys, space-separated (the create-VM form's disk menus, as show and a named profile answer them).
        var target = view.querySelector("[data-key~='" + key + "']");
        if (!target) {
            if (!value || typeof value != "object" || !(value.tableModel || value.menuitems)) { continue; }
            var rest = view.querySelector(".rest");
            if (!rest) { rest = document.createElement("div"); rest.className = "rest"; view.appendChild(rest); }
            target = document.createElement(value.menuitems ? "div" : "table");
            target.setAttribute("data-key", key);
            rest.appendChild(target);
        }
        renderValue(target, key, value);
    }
}

// Milliseconds since 1970 (JsonSerializer's DateTime) as the console's dates: yyyy/MM/dd HH:mm:ss, local time.
function formatTime(ms) {
    return new Date(ms - new Date(ms).getTimezoneOffset() * 60000).toISOString().slice(0, 19).replace("T", " ").replace(/-/g, "/");
}

// A date typed as formatTime gives it (yyyy/MM/dd HH:mm:ss, local time; the time may be left out) as milliseconds since 1970, else NaN.
function parseTime(text) {
    var parts = (/^\s*(\d{4})\/(\d{1,2})\/(\d{1,2})(?:\s+(\d{1,2}):(\d{1,2})(?::(\d{1,2}))?)?\s*$/.exec(text) || [NaN]).slice(1).map(function (p) { return Number(p || 0); });
    var date = new Date(parts[0], parts[1] - 1, parts[2], parts[3], parts[4], parts[5]);
    // A day or time past its end (2026/02/30, 24:00) would roll over to another date.
    return [date.getFullYear(), date.getMonth() + 1, date.getDate(), date.getHours(), date.getMinutes(), date.getSeconds()].join() == parts.join() ? date.getTime() : NaN;
}

function renderValue(target, key, value) {
    // data-flag: an element shown only where the action answers its key true (the Operating root's dependency list, isshowrelation).
    if (target.hasAttribute("data-flag")) {
        // (a flag the action answers as a bool's text may read "True": the VM page's Console, vmscreenshotinfo.authorized).
        target.hidden = String(value).toLowerCase() !== "true";
    } else if (target.hasAttribute("data-disks")) {
        renderDisks(target, value);
    } else if (target.hasAttribute("data-topology")) {
        renderTopology(target, value);
    } else if (target.hasAttribute("data-nodes")) {
        target.innerHTML = "<ul>" + renderTreeNodes(value) + "</ul>";
    } else if (value && value.tableModel) {
        target.table = value;
        target.page = 0;
        // The rows of a list of what is held (data-checked) start checked: unchecked is given up.
        if (target.hasAttribute("data-checked")) { (value.tableModel.rows || []).forEach(function (row) { row.selected = true; }); }
        renderTable(target);
        // The fields of the list it shows (data-rows) start empty: what they held is in the list now.
        var fieldset = viewOf(target) && viewOf(target).querySelector("fieldset[data-rows='" + key + "']");
        if (fieldset) {
            fieldset.editing = null;
            Array.prototype.forEach.call(fieldset.querySelectorAll("input"), function (input) { input.value = ""; });
        }
    } else if (Array.isArray(value) && value.length && value[0] && typeof value[0] == "object" && "menuitems" in value[0] && target.tagName != "SELECT") {
        // A list of menus (a VM's NICs): one each, named by its own name.
        target.innerHTML = value.map(function (menu) { return renderMenu(menu, menu.name || menu.id); }).join(" ");
    } else if (value && typeof value == "object" && "menuitems" in value && key.toLowerCase() == "nodepath") {
        // The node's path: its items from the root, then its own name.
        target.innerHTML = escapeHtml((value.menuitems || []).map(function (item) { return item.name; }).concat(value.name ? [value.name] : []).join(" / "));
    } else if (value && typeof value == "object" && "menuitems" in value) {
        // data-value="id": its options send the items' ids (menus whose actions are an id followed by the item's name).
        target.innerHTML = renderMenu(value, target.getAttribute("data-name") || value.id || key, target.getAttribute("data-value") == "id");
        var select = target.querySelector("select");
        // data-change: the values its change sends instead ("{name}" stands for the form's field of that name);
        // empty, a change sends nothing (a form's menu that its action does not read until the form is sent);
        // "prefix:values|prefix:values", those of the first whose prefix starts the chosen value (a pool's or a tag's item), or nothing.
        var change = target.getAttribute("data-change");
        if (select && change !== "") {
            select.onchange = function () {
                var chosen = this.value, sent = !/^[\w-]*:/.test(change) ? change
                    : (change.split("|").filter(function (c) { return chosen.indexOf(c.split(":")[0]) == 0; })[0] || ":").replace(/^[\w-]*:/, "");
                if (sent === "") { return; }
                var extra = {}, values = sent && this.form ? formValues(this.form) : {};
                if (sent) { extra = decodeParams(sent.replace(/\{(\w+)\}/g, function (all, name) { return encodeURIComponent(values[name] || ""); })); }
                else { extra[this.name] = this.value; }
                runAction(viewOf(this), extra);
            };
        }
    } else if (value && value.rootnode) {
        // A tree to choose a node of (a move's destination): a menu of its nodes, indented by depth;
        // with data-check, a checkbox per node to choose several (a VM server group's hosts), checked as the node is selected.
        var items = [], walk = function (node, depth) {
            items.push({ action: node.id, name: new Array(depth + 1).join("\u00a0\u00a0") + node.text, checked: node.selected });
            (node.children || []).forEach(function (child) { walk(child, depth + 1); });
        };
        walk(value.rootnode, 0);
        var name = target.getAttribute("data-name") || key;
        target.innerHTML = !target.hasAttribute("data-check") ? renderMenu({ menuitems: items }, name) : items.map(function (item) {
            return "<label><input type=\"checkbox\"" + attr("name", name) + attr("value", item.action) + (item.checked ? " checked" : "") + " />" + escapeHtml(item.name) + "</label><br />";
        }).join("");
    } else if (target.hasAttribute("data-time") && typeof value == "number") {
        // A time the action answers (the VM performance tabs' update time); a date field's, to type over (data-time="date": its day).
        if (target.tagName == "INPUT") { target.value = formatTime(value).slice(0, target.getAttribute("data-time") == "date" ? 10 : 19); }
        else { target.innerHTML = formatTime(value); }
    } else if (target.tagName == "SELECT") {
        // A list of names is the menu's options; a name selects its option.
        // A list of menu items (a VM's optical drive paths): their names, sending their actions.
        if (Array.isArray(value)) {
            target.innerHTML = value.map(function (name) {
                return typeof name == "object" ? "<option" + attr("value", name.action) + (name.selected ? " selected" : "") + ">" + escapeHtml(name.name) + "</option>" : "<option>" + escapeHtml(name) + "</option>";
            }).join("");
        }
        else { target.value = value; }
    } else if (target.type == "checkbox") {
        target.checked = value === true || value === "true";
    } else if (target.tagName == "INPUT" || target.tagName == "TEXTAREA") {
        // A list of objects (a smart group's conditions) as its JSON.
        target.value = value === null ? "" : Array.isArray(value) && typeof value[0] == "object" ? JSON.stringify(value) : value;
    } else if (value && typeof value == "object" && !Array.isArray(value)) {
        // An object of values (a smart group): each to the element inside that names its key.
        render(target, value);
    } else {
        target.innerHTML = escapeHtml(value);
    }
}

// A tree that a page shows as it is (a disk array's pools, volumes and the machines they are assigned to): a nested list of its nodes.
function renderTreeNodes(node) {
    return "<li>" + (node.icon ? "<img src=\"" + escapeHtml(node.icon) + "\" alt=\"\" />" : "") + escapeHtml(node.text)
        + (node.children && node.children.length ? "<ul>" + node.children.map(renderTreeNodes).join("") + "</ul>" : "") + "</li>";
}

// An integrated topology (sscIntegratedTopology): its nodes as a nested list (name, kind, description), each opening its
// page where the tree holds it, and its links (a VM server to its VMs, a custom object to its members ...) as a table.
var topologyTypes = ("Category OperationTop OperationGroup Tenant Rack PhysicalMachine VirtualMachineServer VirtualMachine LogicalMachine "
    + "PhysicalSwitch FCSwitch DevicePort DiskArray DiskVolume EMCard UPS CustomObject CustomDiskArray CustomSwitch CustomOther").split(" ");
function renderTopology(target, value) {
    var name = function (id, text) {
        id = String(id).replace(/-/g, "");
        return nodes[id] ? "<a href=\"javascript:openDetailView('" + id + "')\">" + escapeHtml(text) + "</a>" : escapeHtml(text);
    };
    var list = function (items) {
        return !items || !items.length ? "" : "<ul>" + items.map(function (node) {
            return "<li>" + name(node.Identifier, node.Name) + " (" + escapeHtml(topologyTypes[node.TopologyNodeType]) + (node.Description ? ", " + escapeHtml(node.Description) : "")
                + ")" + list(node.ChildNodes) + "</li>";
        }).join("") + "</ul>";
    };
    var links = (value && value.TopologyLinks) || [];
    target.innerHTML = (list(value && value.TopologyNodes) || "<p>No nodes.</p>") + (!links.length ? "" : "<table><tr><th>From</th><th>To</th></tr>"
        + links.map(function (link) { return "<tr><td>" + name(link.SourceId, link.SourceName) + "</td><td>" + name(link.TargetId, link.TargetName) + "</td></tr>"; }).join("") + "</table>");
}

// An item of type OptGroup is a group of the items it holds; each option names its item's id (data-id: the network form's VTN, openVTNDetail).
function renderMenu(menu, name, byId) {
    var option = function (item) {
        if (item.menuItemType == "OptGroup") { return "<optgroup label=\"" + escapeHtml(item.name) + "\">" + (item.menuitems || []).map(option).join("") + "</optgroup>"; }
        return "<option value=\"" + escapeHtml(item.action !== null && !(byId && item.id) ? item.action : item.id) + "\"" + attr("data-id", item.id) + (item.selected ? " selected" : "")
            + (item.enable === false ? " disabled" : "") + ">" + escapeHtml(item.name) + "</option>";
    };
    return "<select name=\"" + escapeHtml(name) + "\">" + (menu.menuitems || []).map(option).join("") + "</select>";
}

// A table: its columns' titles from the markup (data-columns, "|" between them; a click sorts),
// a checkbox per row where the markup asks (data-check; named data-name, a form sends the checked
// rows' ids under that name), maxRows rows a page.
function renderTable(target) {
    var table = target.table, rows = table.tableModel.rows || [];
    var columns = target.getAttribute("data-columns");
    var check = target.hasAttribute("data-check");
    var html = "";
    if (columns) {
        html += "<tr>" + (check ? "<th><input type=\"checkbox\" class=\"allcheck\" /></th>" : "");
        columns.split("|").forEach(function (title, i) {
            html += "<th data-column=\"" + i + "\">" + escapeHtml(title)
                + (target.sortColumn === i ? (target.ascending ? " &#9650;" : " &#9660;") : "") + "</th>";
        });
        html += "</tr>";
    }
    var size = table.maxRows > 0 ? table.maxRows : rows.length || 1;
    var pages = Math.max(1, Math.ceil(rows.length / size));
    if (target.page >= pages) { target.page = pages - 1; }
    rows.slice(target.page * size, target.page * size + size).forEach(function (row) {
        html += renderRow(row, check, 0, target.getAttribute("data-name"));
    });
    if (!rows.length && columns) {
        html += "<tr><td colspan=\"" + (columns.split("|").length + (check ? 1 : 0)) + "\" class=\"empty\">(none)</td></tr>";
    }
    target.innerHTML = html;
    if (pages > 1) {
        var pager = document.createElement("caption");
        pager.className = "pager";
        pager.innerHTML = "<a href=\"#\" data-page=\"-1\">&lt;</a> " + (target.page + 1) + " / " + pages + " <a href=\"#\" data-page=\"1\">&gt;</a>";
        target.insertBefore(pager, target.firstChild);
        var links = pager.querySelectorAll("a");
        for (var i = 0; i < links.length; i++) {
            links[i].onclick = function () {
                target.page = Math.min(pages - 1, Math.max(0, target.page + Number(this.getAttribute("data-page"))));
                renderTable(target);
                return false;
            };
        }
    }
    var heads = target.querySelectorAll("th[data-column]");
    for (var h = 0; h < heads.length; h++) {
        heads[h].onclick = function () { sortTable(target, Number(this.getAttribute("data-column"))); };
    }
    var all = target.querySelector("input.allcheck");
    if (all) {
        all.onclick = function () {
            var boxes = target.querySelectorAll("input.rowcheck");
            for (var b = 0; b < boxes.length; b++) { if (!boxes[b].disabled) { boxes[b].checked = all.checked; } }
        };
    }
}

function renderRow(row, check, depth, name) {
    var html = "<tr>";
    if (check) {
        html += "<td>" + (row.showCheckbox ? "<input type=\"checkbox\" class=\"rowcheck\"" + attr("name", name) + " value=\"" + escapeHtml(row.rowId) + "\""
            + (row.selected ? " checked" : "") + (row.isDisable ? " disabled" : "") + " />" : "") + "</td>";
    }
    (row.cells || []).forEach(function (cell, i) {
        html += "<td" + (cell && cell.colSpan ? " colspan=\"" + cell.colSpan + "\"" : "")
            + (cell && cell.rowsSpan ? " rowspan=\"" + cell.rowsSpan + "\"" : "")
            + (i === 0 && depth ? " style=\"padding-left:" + depth * 1.5 + "em\"" : "") + ">" + renderCell(cell) + "</td>";
    });
    html += "</tr>";
    (row.childNodes || []).forEach(function (child) { html += renderRow(child, check, depth + 1, name); });
    return html;
}

function attr(name, value) {
    return value === null || value === undefined || value === "" ? "" : " " + name + "=\"" + escapeHtml(value) + "\"";
}

// One cell by its type (SSCTableCellType).
function renderCell(cell, named) {
    if (!cell) { return ""; }
    var text = cell.text !== null && cell.text !== undefined ? cell.text : (cell.displayValue || "");
    var common = attr("title", cell.title) + attr("id", cell.id);
    // The site's images are blank placeholders: one with no text beside it shows its alt text (a list's Edit icon, an operation's state),
    // but not beside the name it labels (named: a container's icon and name).
    var image = cell.src ? "<img src=\"" + escapeHtml(cell.src) + "\"" + attr("alt", cell.alt || "") + attr("title", cell.title) + " />" + (text === "" && !named ? escapeHtml(cell.alt || "") : "") : "";
    switch (cell.type) {
        case "link":
            return "<a" + attr("href", cell.href || "javascript:void(0)") + attr("onclick", cell.onclick) + attr("target", cell.target) + common + ">"
                + image + escapeHtml(text) + "</a>";
        case "image":
            return cell.onclick ? "<a href=\"javascript:void(0)\"" + attr("onclick", cell.onclick) + ">" + image + "</a>" : image;
        case "imageText":
            var content = cell.isTextOnRight === "false" ? escapeHtml(text) + image : image + escapeHtml(text);
            return cell.onclick ? "<a href=\"javascript:void(0)\"" + attr("onclick", cell.onclick) + ">" + content + "</a>" : content;
        case "datetime":
            // Milliseconds since 1970 (JsonSerializer), shown as the console's dates are: yyyy/MM/dd HH:mm:ss, local time.
            return typeof text != "number" ? escapeHtml(text) : formatTime(text);
        case "checkBox":
        case "radioButton":
            return "<input type=\"" + (cell.type == "checkBox" ? "checkbox" : "radio") + "\"" + attr("name", cell.name) + attr("value", cell.value)
                + (cell.selected ? " checked" : "") + (cell.disabled ? " disabled" : "") + attr("onclick", cell.onclick) + common + " />"
                + escapeHtml(cell.label || text);
        case "button":
            return "<button type=\"button\"" + attr("onclick", cell.onclick || (cell.href ? cell.href.replace(/^javascript:/, "") : null))
                + (cell.disabled ? " disabled" : "") + common + ">" + escapeHtml(text || cell.value) + "</button>";
        case "combobox":
            return cell.menu ? renderMenu(cell.menu, cell.name || cell.menu.id) : escapeHtml(text);
        case "menu":
            return cell.menu ? cell.menu.menuitems.map(function (item) {
                return "<a" + attr("href", item.action) + ">" + escapeHtml(item.name) + "</a>";
            }).join(" ") : escapeHtml(text);
        case "progressBar":
            return "<span class=\"progress\"><span style=\"width:" + escapeHtml(cell.progressBarWidth || "0") + "\"></span></span> " + escapeHtml(text);
        case "container":
            var parts = cell.cells || [];
            var label = parts.some(function (part) { return part.type != "image" && (part.text || part.displayValue); });
            return parts.map(function (part) { return renderCell(part, label); }).join(" ");
        case "input":
        case "validInput":
            return "<input" + attr("name", cell.name || cell.id) + attr("value", cell.value !== null ? cell.value : text)
                + (cell.disabled ? " disabled" : "") + common + " />";
        case "textarea":
            return "<textarea" + attr("name", cell.name || cell.id) + common + ">" + escapeHtml(cell.value || text) + "</textarea>";
        case "breakLine":
            return "<br />";
        default:
            return image + escapeHtml(text);
    }
}

function sortTable(target, column) {
    target.ascending = target.sortColumn === column ? !target.ascending : true;
    target.sortColumn = column;
    var value = function (row) {
        var cell = row.cells[column];
        var v = cell ? (cell.sortValue !== null && cell.sortValue !== undefined ? cell.sortValue : cell.text) : "";
        return v === null || v === undefined ? "" : v;
    };
    target.table.tableModel.rows.sort(function (a, b) {
        var x = value(a), y = value(b);
        var result = !isNaN(x) && !isNaN(y) && x !== "" && y !== "" ? Number(x) - Number(y) : String(x).localeCompare(String(y));
        return target.ascending ? result : -result;
    });
    target.page = 0;
    renderTable(target);
}

// ---- The other functions the actions' JSON names ----

function currentView() {
    return viewOf((currentTab && currentTab.querySelector(".view")) || document.querySelector("#detail .view"));
}

// Calls the current view's action with these values and shows the answer in it.
function actOnCurrentView(extra) {
    var view = currentView();
    if (view) { runAction(view, extra); }
}

function openVMDetail(id) {
    changePerspectiveAndOpenDetailView("Virtual", id, openDetailView, true);
}

function showNodeDetailPage(id) {
    openDetailView(id);
}

// The events behind a machine's execution or hardware status: in the events table of its page (its action's eventinfo), else its operating log.
function openCauseEvent(machineId, statusType) {
    var events = document.querySelector("#detail [data-key='eventinfotable']");
    if (events) { runAction(viewOf(events), { action: "eventinfo", machineid: machineId, statustype: statusType }); return; }
    openSettingView("Monitor/OperatingLog.aspx", null, { parameters: { action: "show", frompage: "machine", id: machineId, statustype: statusType } });
}

function openStatusDetailPage(machineId) {
    openSettingView("Operating/StatusDetail.aspx", null, { parameters: { id: machineId } });
}

function showRelationNodeDetail(id, parentId) {
    openSettingView(null, "Resource/CustomObject/Action/NodeDetailAction.aspx", { parameters: { action: "show", id: id, parentid: parentId } });
}

function showRelationPortDetail(id, parentId) {
    openSettingView("Resource/Network/PortDetail.aspx", "Resource/Network/Action/PortDetailAction.aspx", { parameters: { action: "show", id: id, parentId: parentId } });
}

// A page opened from a list, its action sent the parameters and actionParameters; when the action fails,
// its error shows in a dialog and options.onDataFailure runs (back to the list).
function openSettingPageForErrorDialog(url, actionUrl, options) {
    var box = document.getElementById("detail");
    request(url, {}, function (html) {
        box.innerHTML = html;
        var view = box.querySelector(".view") || box;
        view.setAttribute("data-action", actionUrl);
        view.params = merge(options && options.parameters, options && options.actionParameters);
        var xhr = new XMLHttpRequest();
        xhr.open("POST", actionUrl, true);
        xhr.setRequestHeader("Content-Type", "application/x-www-form-urlencoded");
        xhr.onreadystatechange = function () {
            if (xhr.readyState != 4) { return; }
            if (xhr.status == 200) { bindView(view); render(view, JSON.parse(xhr.responseText)); }
            else {
                try { alert(JSON.parse(xhr.responseText).map(function (e) { return e.Message; }).filter(String).join("\n")); } catch (e) { alert(xhr.status + " " + xhr.statusText); }
                if (options && options.onDataFailure) { options.onDataFailure(); }
            }
        };
        xhr.send(encodeParams(view.params));
    });
}

// A performance graph's scale per item ("title|ON" or "title|OFF|value", as the graph reads them).
function changeScale(item, status, value) {
    var view = currentView();
    if (!view) { return; }
    view.scales = view.scales || {};
    var old = view.scales[item] || { status: "ON", value: "1" };
    view.scales[item] = { status: status || old.status, value: value || old.value };
    var info = [];
    for (var name in view.scales) {
        info.push(name + "|" + view.scales[name].status + (view.scales[name].status == "OFF" ? "|" + view.scales[name].value : ""));
    }
    runAction(view, { scaleSettingInfo: info.join(",") });
}

function onChangeScaleStatusComboBox(item, status) { changeScale(item, status, null); }
function onChangeScaleValueComboBox(item, value) { changeScale(item, "OFF", value); }

// Editors: the settings page of the object, or the current view's action asked for its edit form.
// The pool or volume edited is the one the view's form then saves (targetId).
function editStoragePool(id) { currentView().params.targetId = id; actOnCurrentView({ action: "editstoragepool", storagepoolid: id }); }
function editDiskVolume(id) { currentView().params.targetId = id; actOnCurrentView({ action: "editdiskvolume", diskvolumeid: id }); }
function editStorage(diskVolumeId) { openSettingView("Resource/Storage/DiskVolumeDetail.aspx", null, { parameters: { action: "show", id: diskVolumeId } }); }
function editDiskArray(id) { openSettingView("Resource/Storage/DiskArrayEdit.aspx", null, { parameters: { action: "showforedit", id: id } }); }
// An image of the template whose detail is shown (its view's id and parent), as the template's image links name them.
function editImage(id) {
    var template = document.querySelector("#detail .view").params;
    openSettingView("Virtual/ImageSetting.aspx", null, { parameters: { action: "show", id: id, templateId: template.id, parentid: template.parentid } });
}
// The snapshot is of the VM whose snapshots the manager shows (the portal opens it for a checked host's VM, not the node).
function openSnapshotEditPage(name) { openSettingView("Virtual/SnapshotSetting.aspx", null, { parameters: { action: "showforedit", id: document.querySelector("#detail .view").params.id, snapshotname: name, oldname: name } }); }
// A row of the host's datastore setting table (datastoretable_row_N): the host's setting of the row's datastore in the tab's
// form, by the datastore's name, which the row's first cell holds URL-encoded as the action reads it (diskname).
function openDatastoreSetting(rowId) {
    var view = currentView(), rows = view.querySelector("[data-key='datastorelist']").table.tableModel.rows;
    var row = rows.filter(function (r) { return r.rowId == rowId; })[0];
    runAction(view, { action: "openSettingPage", diskname: row.cells[0].displayValue }, function () { view.querySelector("form").hidden = false; });
}
function editMachineProfile(id) { openSettingView("Resource/Profile/AddMachineProfile.aspx", null, { parameters: { action: "showforedit", profileId: id } }); }
function editHostProfile(id) { openSettingView("Resource/Profile/AddHostProfile.aspx", null, { parameters: { action: "showforedit", profileId: id } }); }
function editMonitorProfile(id) { openSettingView("Resource/Profile/AddMonitorProfile.aspx", null, { parameters: { action: "showforedit", profileId: id } }); }
function editServiceProfile(hostId) { openSettingView("Portal/ServiceProfile.aspx", "Portal/Action/PortalMainPageAction.aspx", { parameters: { action: "showServiceProfile", hostId: hostId } }); }
// A VLAN of the switch whose page is shown: its setting, NetworkSettingAction's VLAN edit dialog, given the switch and the VLAN's values as the switch's action names them.
function vlanEditClick(id) {
    var view = document.querySelector("#detail .view");
    request(view.getAttribute("data-action"), merge(view.params, { action: "vlanedit", vlanid: id }), function (vlan) {
        openSettingView("Resource/Network/VlanSetting.aspx", "Resource/Network/Action/NetworkSettingAction.aspx", { parameters: merge(vlan, { action: "showeditvlandialog" }) });
    });
}
function privateVlanEditClick(id) { vlanEditClick(id); }
// A port group row's edit link (its VLAN and switch): the VM server page's port group form, filled by the action's showeditportgroup.
function showAddOrEditPortGroupDiv(vlanId, switchId) {
    currentView().querySelector("[name='vlanAndSwitchId']").value = vlanId + "_" + switchId;
    actOnCurrentView({ action: "showeditportgroup", vlanIdentifier: vlanId, switchId: switchId });
}
// A LUN row's property icon on the VM server page: the LUN tag form, for that LUN.
function editLunTag(id) { var form = currentView().querySelector("form[data-act='luntagedit']"); form.editLunId.value = id; form.hidden = false; }
// Asks the view's action (action: a check before a page) about the rows checked in its table, if one is named, then goes on with the answer.
function checkFirst(button, action, tableKey, then) {
    var view = viewOf(button), extra = { action: action }, ids = tableKey ? checkedRows(view, tableKey) : [];
    if (tableKey && !ids.length) { alert("Select one or more rows."); return; }
    if (tableKey) { extra.selected = ids.join(","); }
    request(view.getAttribute("data-action"), merge(view.params, extra), then);
}
// A row of the machine's OS service table: its edit form (saveservice), filled from the row: the display name (the real
// name its displayValue), the startup type's text and whether a start waits for it (displayValue "true").
function editService(serviceId) {
    var table = document.querySelector("#detail [data-key='servicetable']"), form = viewOf(table).querySelector("form[data-act='saveservice']");
    var cells = table.table.tableModel.rows.filter(function (r) { return r.rowId == serviceId; })[0].cells;
    form.serviceid.value = serviceId;
    form.servicename.value = cells[0].text;
    form.servicetruename.value = cells[0].displayValue;
    form.startuptype.value = cells[1].text;
    form.waitforstartup.checked = cells[2].displayValue == "true";
    form.hidden = false;
}
// A machine's accounts (the out-of-band management list of its page, a row per account, its type first): the account form
// to add one (of the other type where the machine has one, existedAccount) or to edit the checked one (by its type), with the
// protocols an account of the type serves (getAddProtocol).
function openMachineAccount(button, edit) {
    var view = viewOf(button), rows = view.querySelector("[data-key='OOBManagementInformationTable']").table.tableModel.rows || [];
    var ids = checkedRows(view, "OOBManagementInformationTable"), types = rows.map(function (row) { return row.cells[0].text; });
    if (edit && ids.length != 1) { alert("Select one row."); return; }
    var type = edit ? rows.filter(function (row) { return row.rowId == ids[0]; })[0].cells[0].text : types.length == 1 && types[0] == "OOB" ? "IB" : "OOB";
    var params = edit ? { type: "edit", edit: "true" } : { type: "add", add: "true", existedAccount: types.length == 1 ? types[0] : null };
    request("Resource/Machine/MachineAccountSetting.aspx", {}, function (html) {
        showView(document.getElementById("detail"), html, null, merge(params, { id: view.params.id, accountTypeComboBox: type }));
        runAction(currentView(), { action: "getAddProtocol" });
    });
}
// The account form's Add or Save: the checked protocols (rowids) with, in their order, each one's port as listed and its
// monitoring ("Enable" where ticked, else "--"), as the action reads them; then the machine's page, which lists its accounts.
function saveMachineAccount(button, action) {
    var form = button.form, view = viewOf(form), ports = [], monitors = [];
    Array.prototype.forEach.call(form.querySelectorAll("[data-key='addprotocolinfortable'] tr"), function (tr) {
        var check = tr.querySelector("input.rowcheck"), monitor = tr.querySelector("input[type=checkbox]:not(.rowcheck)");
        if (check && check.checked) { ports.push(tr.cells[2].textContent); monitors.push(monitor && monitor.checked ? "Enable" : "--"); }
    });
    clearError();
    runAction(view, merge(formValues(form), { action: action, protocolports: ports.join(","), protocolMonSettings: monitors.join(",") }), function () { openDetailView(view.params.id); });
}
// The optical drives of the host checked in the table (its view's action's openOpticalDriverManage) in the view's form
// that sends submitopticaldriver: a path menu for each drive, kept while ticked (driverIds: "drive id|path"), and a drive
// added when "add" is ticked (driverPathArray: "path|-"); paths URL-encoded, as the action reads them.
function openOpticalDrives(button, tableKey) {
    var view = viewOf(button), ids = checkedRows(view, tableKey), form = view.querySelector("form[data-act='submitopticaldriver']");
    if (ids.length != 1) { alert("Select one row."); return; }
    request(view.getAttribute("data-action"), merge(view.params, { action: "openOpticalDriverManage", selected: ids[0] }), function (answer) {
        if (!answer.result) { alert("The host has no machine."); return; }
        var box = form.querySelector(".drives");
        box.innerHTML = answer.drivercombobox.map(function (menu, i) {
            return "<p class=\"drive\"><label><input type=\"checkbox\" checked" + attr("value", answer.driverids[i]) + " /> Drive " + escapeHtml(menu.name)
                + " " + escapeHtml(answer.devicenames[i] || "") + "</label> " + renderMenu(menu, "") + "</p>";
        }).join("") + "<p class=\"drive\"><label><input type=\"checkbox\" class=\"add\" /> Add a drive</label> " + renderMenu({ menuitems: answer.drivercomboboxmenuitemlist }, "") + "</p>";
        var values = function () {
            var kept = [], added = [];
            Array.prototype.forEach.call(box.querySelectorAll(".drive"), function (drive) {
                var check = drive.querySelector("input"), path = encodeURIComponent(drive.querySelector("select").value);
                if (check.checked) { if (check.className != "add") { kept.push(check.value + "|" + path); } else { added.push(path + "|-"); } }
            });
            form.selected.value = ids[0];
            form.driverIds.value = kept.join(",");
            form.driverPathArray.value = added.join(",");
        };
        box.onchange = values;
        values();
        form.hidden = false;
    });
}
// A row's edit icon in the network form's interface, route, address range and virtual bridge lists: its values in the list's fields
// (decoded where the fieldset sends them encoded), sent in its place.
function editListRow(key, match) {
    var table = document.querySelector("#detail [data-key='" + key + "']"), fieldset = viewOf(table).querySelector("fieldset[data-rows='" + key + "']");
    var row = table.table.tableModel.rows.filter(match)[0];
    rowEntry(key, row).split("|").forEach(function (part, i) { fieldset.elements[i].value = fieldset.hasAttribute("data-encode") ? decodeURIComponent(part) : part; });
    fieldset.editing = row;
}
function showEditIntDiv(id) { editListRow("intlisttable", function (row) { return row.rowId == id; }); }
function showEditRangeDiv(key, name) { editListRow(key, function (row) { return row.cells[0].text == name; }); }
function showEditRouDiv(id) { editListRow("roulisttable", function (row) { return row.rowId == id; }); }
function showEditVbDiv(name) { editListRow("virtualbridgetable", function (row) { return row.cells[0].text == name; }); }
// The network form's VLAN menus (its action's showdialog; switcchange for the switch chosen, whose item is "kind_id_type") fill its VLAN
// fields: the switch's name, type and id, the VLAN's name and id (its item "id|VLAN id|name|type", URL-encoded) or a private VLAN's ids.
// The VLAN setting dialog (VlanSetting.aspx, no network and no fields of its own) refills only its menus.
function showVlanMenus(button) {
    runAction(viewOf(button), { action: "showdialog" }, function () { chooseVlan(button.form.querySelector("select[name='switchcombobox']")); });
}
function chooseVlan(select) {
    var form = select.form, fields = (form.querySelector("fieldset[name='vlandefs']") || { elements: [{}, {}, {}, {}, {}] }).elements, parts;
    if (select.name == "switchcombobox") {
        parts = select.value.split("_");
        fields[1].value = parts[2];
        fields[2].value = parts[1];
        runAction(viewOf(select), { action: "switcchange", switchtype: parts[0], switchid: parts[1], networkId: (form.networkId || {}).value }, function () {
            chooseVlan(form.querySelector("select[name='vlancombobox']"));
        });
    } else if (select.name == "vlancombobox") {
        parts = select.value.split("|");
        fields[3].value = parts.length > 2 ? decodeURIComponent(parts[2]) : "";
        fields[4].value = parts.length > 2 ? decodeURIComponent(parts[1]) : "";
    } else if (select.name == "vlanidcombobox") {
        fields[4].value = select.value;
    }
}
// The network form's VTN (its menu's item, whose id is the VTN's; all zeros for a VTN the controller does not list): the VTN's page
// (VTNDetailAction) under the node the form stands under.
function openVTNDetail(button) {
    var view = viewOf(button), option = view.querySelector("select[name='vtn_select']"), id;
    option = option && option.options[option.selectedIndex];
    id = option ? option.getAttribute("data-id") || "" : "";
    if (!/[1-9a-f]/i.test(id)) { alert("Choose a VTN of the controller."); return; }
    openSettingView("Resource/Network/VTNDetail.aspx", null, { parameters: { id: id, parentId: view.params.parentId || currentNodeId } });
}
function openFirewallProfileEdit(id) { openSettingView("Resource/Network/FirewallProfileAdd.aspx", null, { parameters: { action: "edit", fwProfileId: id } }); }
// A firewall's Edit: its model name and description, in the network device form (editfirewall, saved by savefirewall), under the list's node.
function openEditFirewallPage(id) { openSettingView("Resource/Network/NetworkDeviceEdit.aspx", null, { parameters: { action: "editfirewall", nwdeviceId: id } }); }
// A rule's edit icon in the firewall profile form: its values in the rule's fields, saved in its place.
function openEditPacketFilterPage(id) { editListRow("packetfiltertable", function (row) { return row.rowId == id; }); }

// The VM page's Delete (its disks as the form chooses), then its VM server's page, which the answer names (vmserverid).
function deleteVM(button) {
    if (!confirm("Delete the VM?")) { return; }
    clearError();
    runAction(viewOf(button), merge(formValues(button.form), { action: "delete" }), function (answer) { loadTree(false, function () { openDetailView(answer.vmserverid); }); });
}

// ---- A VM's extended disks (the VM edit and import forms): a row per disk in the element with data-disks ----
// The rows send, in their order, tabIndexs ("extdisk-N_flag") and the disk's fields suffixed N; on the edit page
// (data-disks="edit") also extdiskaction: modify, delete or disconnect for the VM's own disks, which come first in the
// answer's order (its action takes the i-th disk for the i-th action), add for a new one. hasextdisk false empties the list.
function renderDisks(target, value) {
    var list = target.querySelector("[data-key='extenddisklistinfo']") || target;
    if (!Array.isArray(value)) { if (value === false) { list.innerHTML = ""; list.next = 0; list.slots = null; } return; }
    list.innerHTML = "";
    list.slots = null;
    // The create-VM form's disks are all new, but the blank one that show and a profile without disks answer (ExtendIsEmpty).
    var create = list.getAttribute("data-disks") == "create";
    if (create) { list.vmsId = viewOf(list).params.id; value = value.filter(function (disk) { return disk.ExtendIsEmpty != "true"; }); }
    // The machine profile form's disks (data-disks="profile") are rows to change or remove, as new ones are, named by their number.
    var profile = list.getAttribute("data-disks") == "profile";
    value.forEach(function (disk, i) { diskRow(list, disk, i + 1, create || profile); if (profile) { list.lastChild.firstChild.nodeValue = "Disk " + (i + 1) + ": "; } });
    list.next = value.length;
}

function diskRow(list, disk, tag, added) {
    var row = document.createElement("p"), edit = list.getAttribute("data-disks") == "edit";
    var menu = function (m) { return m ? renderMenu(m, m.name || m.id) + " " : ""; };
    row.innerHTML = (added ? "New disk: " : "Disk " + tag + ": ") + menu(disk.ExtendDiskType)
        + "<input type=\"hidden\" name=\"tabIndexs\" value=\"extdisk-" + tag + "_" + escapeHtml(disk.ExtendDiskTagFlag) + "\" />"
        + "<label>Size (MB) <input type=\"text\" name=\"extenddisksize" + tag + "\"" + attr("value", disk.ExtendDiskSize) + " /></label> "
        + "<label><input type=\"checkbox\" name=\"checkbox-isextenddiskindependent" + tag + "\" value=\"true\"" + (disk.IsExtendDiskIndependent ? " checked" : "") + " /> Independent</label> "
        + menu(disk.ExtendDiskModelType)
        + (added ? "on " + menu(disk.ExtendDiskDatastore) + "bus " + menu(disk.ExtendDiskBusNumber) + "position " + menu(disk.ExtendDiskPosition) + "<span class=\"lun\"></span> "
            + (edit ? "<input type=\"hidden\" name=\"extdiskaction\" value=\"add\" />" : "") + "<button type=\"button\">Remove</button>"
            : "(datastore " + escapeHtml(disk.ExtDiskDatastore) + ", file " + escapeHtml(disk.ExtendDiskfile) + ") "
            + (edit ? "<select name=\"extdiskaction\"><option value=\"modify\">Keep or modify</option><option value=\"delete\">Delete</option><option value=\"disconnect\">Disconnect</option></select>" : ""))
        + (edit ? "" : "<input type=\"hidden\" name=\"checkbox-extenddisk\" value=\"true\" />");
    list.appendChild(row);
    if (!added) { return; }
    var view = viewOf(list), type = row.querySelector("select[name^='extdisktypecombobox'], select[name^='extenddisktypeliscombobox']"), bus = row.querySelector("select[name^='extenddiskbusnumber']");
    row.querySelector("button").onclick = function () { list.removeChild(row); };
    if (bus) { bus.onchange = function () { list.getAttribute("data-disks") == "profile" ? profileSlots(list, row) : diskPositions(list, row); }; }
    // A raw disk (RDM) maps one of the VM server's clean LUNs.
    if (type) {
        type.onchange = function () {
            var lun = row.querySelector(".lun");
            lun.innerHTML = "";
            if (/^Raw_/.test(type.value)) {
                request(view.getAttribute("data-action"), { action: "getallluninfo", vmsId: list.vmsId, index: tag }, function (answer) {
                    lun.innerHTML = "LUN " + renderMenu({ menuitems: answer.lunsetting }, "extdisktargetluncombobox" + tag);
                });
            }
        };
    }
}

// The row's positions: the VM's free ones on the bus chosen (getpositionInfo), less those the other new disks chose there.
function diskPositions(list, row) {
    var bus = row.querySelector("select[name^='extenddiskbusnumber']"), taken = [];
    Array.prototype.forEach.call(list.querySelectorAll("p"), function (other) {
        var otherBus = other.querySelector("select[name^='extenddiskbusnumber']");
        if (other != row && otherBus && otherBus.value == bus.value) { taken.push(other.querySelector("select[name^='extenddiskposition']").value); }
    });
    row.querySelector("select[name^='extenddiskposition']").innerHTML = ((list.slots || {})[bus.value] || [])
        .filter(function (p) { return taken.indexOf(p) < 0; }).map(function (p) { return "<option>" + escapeHtml(p) + "</option>"; }).join("");
}

// A machine profile row's bus: its positions are those that the system disk (bus 0, position 0), the private group's
// profile's disks (getbusnumberandpostioninfo) and the form's other rows leave free.
function profileSlots(list, row) {
    var form = row.closest("form"), numbers = function (select) { return Array.prototype.map.call(select.options, function (o) { return o.value; }); };
    var buses = numbers(row.querySelector("select[name^='extenddiskbusnumber']")), positions = list.positions = list.positions || numbers(row.querySelector("select[name^='extenddiskposition']"));
    request(viewOf(list).getAttribute("data-action"), { action: "getbusnumberandpostioninfo", groupId: form.selectedgroupCombox ? form.selectedgroupCombox.value : "" }, function (answer) {
        var chosen = function (menu) { return menu.menuitems.filter(function (item) { return item.selected; })[0].action; };
        var taken = (answer.extendDisk || []).map(function (d) { return chosen(d.ExtendDisk.ExtendDiskBusNumber) + "-" + chosen(d.ExtendDisk.ExtendDiskPosition); }).concat("0-0");
        list.slots = {};
        buses.forEach(function (b) { list.slots[b] = positions.filter(function (p) { return taken.indexOf(b + "-" + p) < 0; }); });
        diskPositions(list, row);
    });
}

// The machine profile form's Add disk: a new row as getextenddiskInfo gives it (its kind, and a slot the private group's profile leaves free).
function addProfileDisk(button) {
    var view = viewOf(button), list = view.querySelector("[data-disks='profile']"), tag = (list.next || 0) + 1;
    list.next = tag;
    request(view.getAttribute("data-action"), { action: "getextenddiskInfo", extendDiskNum: tag, groupId: button.form.selectedgroupCombox ? button.form.selectedgroupCombox.value : "" },
        function (answer) { diskRow(list, answer.extendDiskInfo, tag, true); });
}

// Add disk: a new row as the action gives it (its type, datastore, bus and position menus) for the VM server (the edit
// page's VM's parent in the tree; the import page's own node) and the hypervisor the form holds (data-key machinetype).
function addDisk(button) {
    var view = viewOf(button), list = view.querySelector("[data-key='extenddisklistinfo'], [data-disks='create']"), id = view.params.id, tag = (list.next || 0) + 1;
    var create = list.getAttribute("data-disks") == "create";
    list.next = tag;
    list.vmsId = id;
    if (list.getAttribute("data-disks") == "edit") {
        for (var key in nodes) { if ((nodes[key].children || []).some(function (child) { return child.id == id; })) { list.vmsId = key; } }
    }
    var action = view.getAttribute("data-action"), type = view.querySelector("[data-key='machinetype']");
    // The create-VM form (its node the VM server) asks its action's getextenddiskInfo and getbusnumberandpostioninfo.
    request(action, create ? { action: "getextenddiskInfo", vmsId: id, extendDiskNum: tag } : { action: "getaddingdiskinfo", id: id, vmsId: list.vmsId, machinetype: type && type.value, tabNum: tag }, function (answer) {
        diskRow(list, create ? answer.extendDiskInfo : answer.extenddisklistinfo[0], tag, true);
        var row = list.lastChild;
        if (list.slots) { diskPositions(list, row); return; }
        request(action, create ? { action: "getbusnumberandpostioninfo", vmsId: id } : { action: "getpositionInfo", id: id }, function (slots) { list.slots = slots.extendDisk; diskPositions(list, row); });
    });
}
