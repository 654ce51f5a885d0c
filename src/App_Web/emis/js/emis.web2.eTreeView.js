// eMIS.Web2 eTreeView on the client: a node's children come from eHandler (GetChildrenHTML of the tree
// that Render saved in Session under the span's cid) into {nodeId}_subdiv.
var _resourcesPath = window._resourcesPath || '';
var _treeViewImageList = [new Image(), new Image()];

function _openTreeViewNode(span, toggle) {
    span.setAttribute('isExpand', '1');
    var xhr = new XMLHttpRequest();
    xhr.open('GET', _resourcesPath + '/handler/eHandler.ashx?cid=' + encodeURIComponent(span.getAttribute('cid'))
        + '&node=' + encodeURIComponent(span.getAttribute('nodekey')), true);
    xhr.onload = function () {
        document.getElementById(span.id + '_subdiv').innerHTML = xhr.responseText;
        _showTreeViewNode(span, toggle, true);
    };
    xhr.send();
}

function _expandCollapseTreeViewNode(toggle) {
    var span = document.getElementById(toggle.getAttribute('nodeId'));
    var state = toggle.getAttribute('isExpand');
    if (state == '-1') {
        _openTreeViewNode(span, toggle);
        return;
    }
    _showTreeViewNode(span, toggle, state != '1');
}

// shows or hides {nodeId}_subdiv; the toggle (absent for a root written by Render(page, divId)) follows
function _showTreeViewNode(span, toggle, open) {
    document.getElementById(span.id + '_subdiv').style.display = open ? '' : 'none';
    if (toggle) {
        toggle.setAttribute('isExpand', open ? '1' : '0');
        toggle.getElementsByTagName('img')[0].src = _treeViewImageList[open ? 1 : 0].src;
    }
}

// runs the node's evt; a node whose children were never loaded is opened first
function _clickTreeViewNode(span) {
    var toggle = document.getElementById(span.id + '_img_');
    if (toggle ? toggle.getAttribute('isExpand') == '-1' : !span.getAttribute('isExpand')) {
        _openTreeViewNode(span, toggle);
    }
    var evt = span.getAttribute('evt');
    if (evt) {
        eval(evt);
    }
}
