// Stands in for the client scripts of Telerik.Web.UI: the grid and window objects that $find returns.
// Registers a client object under id as a Sys.Component for $find; without the AJAX library, $find is defined here.
function TkReg(id, o) {
    if (window.Sys && Sys.Component) {
        var c = new Sys.Component(), old = Sys.Application.findComponent(id);
        for (var k in o) c[k] = o[k];
        c.set_id(id);
        if (old) old.dispose();
        Sys.Application.addComponent(c);
        return c;
    }
    (window.TkAll = window.TkAll || {})[id] = o;
    window.$find = window.$find || function (i) { return TkAll[i]; };
    return o;
}

// A grid posts "Command$argument" to itself; selected row indexes travel in its hidden field.
function TkGrid(id, uid, dblClick, allowSelect, multi) {
    var el = document.getElementById(id), hf = document.getElementById(id + '_sel');
    var g = TkReg(id, {
        get_masterTableView: function () { return g; },
        fireCommand: function (name, arg) { __doPostBack(uid, name + '$' + arg); },
        filter: function (column, text) { g.fireCommand('Filter', column + '$' + text); },
        editItem: function (index) { g.fireCommand('Edit', index); }
    });
    function row(e) {
        var t = e || window.event;
        t = t.target || t.srcElement;
        while (t && t != el && !(t.getAttribute && t.getAttribute('data-i'))) t = t.parentNode;
        return t == el ? null : t;
    }
    el.onclick = function (e) {
        var r = row(e);
        if (!r || !allowSelect) return;
        var i = r.getAttribute('data-i'), s = hf.value ? hf.value.split(',') : [], k = s.indexOf(i);
        if (!multi) s = [i]; else if (k < 0) s.push(i); else s.splice(k, 1);
        hf.value = s.join(',');
        var rows = el.getElementsByTagName('tr');
        for (var j = 0; j < rows.length; j++) {
            var d = rows[j].getAttribute('data-i');
            if (d) rows[j].className = s.indexOf(d) < 0 ? 'rgRow' : 'rgRow rgSelectedRow';
        }
    };
    el.ondblclick = function (e) {
        var r = row(e);
        if (r && dblClick) window[dblClick](g, { get_itemIndexHierarchical: function () { return r.getAttribute('data-i'); } });
    };
}

// A window shows its page in a frame; the page closes it with frameElement.radWindow.close(argument).
function TkWindow(id, url, onClose, openerId) {
    var el = document.getElementById(id), frame = el.getElementsByTagName('iframe')[0];
    var w = TkReg(id, {
        setUrl: function (u) { url = u; },
        show: function () { el.style.display = 'block'; frame.src = url; },
        close: function (arg) {
            el.style.display = 'none';
            if (onClose) window[onClose](w, { get_argument: function () { return arg; } });
            frame.src = 'about:blank';
        }
    });
    frame.radWindow = w;
    var opener = openerId && document.getElementById(openerId);
    if (opener) opener.onclick = function () { w.show(); return false; };
}
