// eMIS.Web3 on the client: eGridView, eTreeView3, eSelect and eTab. Grid pages, tree nodes and select options come
// from eHandler (resourcesPath/handler/eHandler.ashx) for the control the page saved in Session under its unique id.
function _emis_web3_get(resourcesPath, uniqueId, query, callback) {
    var xhr = new XMLHttpRequest();
    xhr.open('GET', resourcesPath + '/handler/eHandler.ashx?cid=' + encodeURIComponent(uniqueId) + '&' + query, true);
    xhr.onload = function () { callback(xhr.responseText); };
    xhr.send();
}

function eGridView(uniqueId, id) {
    this.uniqueId = uniqueId;
    this.id = id;
}

eGridView.prototype.page = function (pageIndex) {
    var renderTo = this.renderTo;
    _emis_web3_get(this.resourcesPath, this.uniqueId, 'page=' + pageIndex, function (html) {
        document.getElementById(renderTo).innerHTML = html;
    });
};

function _selectAll(grid, checkbox) {
    var boxes = document.getElementsByName(grid.id + '_ckbrow');
    for (var i = 0; i < boxes.length; i++) {
        boxes[i].checked = checkbox.checked;
    }
}

function _onrowclick(grid, row) {
    var box = document.getElementById(grid.id + '_ckb' + row);
    box.checked = !box.checked;
}

function _showFile(url) {
    window.open(url);
}

function eTreeView3(id, uniqueId) {
    this.uniqueId = uniqueId;
    this.treeViewImageList = [new Image(), new Image()];
}

// toggle: the span by a node (attributes nodeId, nodekey, isExpand = '-1' until its children are loaded)
eTreeView3.prototype.expandCollapseTreeViewNode = function (toggle) {
    var tree = this, sub = document.getElementById(toggle.getAttribute('nodeId') + '_subdiv');
    if (toggle.getAttribute('isExpand') == '-1') {
        _emis_web3_get(this.resourcesPath, this.uniqueId, 'node=' + encodeURIComponent(toggle.getAttribute('nodekey')), function (html) {
            sub.innerHTML = html;
            tree.showNode(toggle, sub, true);
        });
    } else {
        this.showNode(toggle, sub, toggle.getAttribute('isExpand') != '1');
    }
};

eTreeView3.prototype.showNode = function (toggle, sub, open) {
    sub.style.display = open ? '' : 'none';
    toggle.setAttribute('isExpand', open ? '1' : '0');
    toggle.getElementsByTagName('img')[0].src = this.treeViewImageList[open ? 1 : 0].src;
};

eTreeView3.prototype.clickTreeViewNode = function (span) {
    var evt = span.getAttribute('evt');
    if (evt) {
        eval(evt);
    }
};

function eSelect(id, uniqueId) {
    this.id = id;
    this.uniqueId = uniqueId;
}

// fills {id}_span_001 with the select, its options from the database filtered by filterValues
eSelect.prototype.load = function () {
    var id = this.id;
    _emis_web3_get(this.resourcesPath, this.uniqueId, 'filter=' + encodeURIComponent(this.filterValues), function (html) {
        document.getElementById(id + '_span_001').innerHTML = html;
    });
};

// tabs: [{tid: the tab's cell, pid: its panel}]
function eTab() {
    this.tabs = [];
}

eTab.prototype.selectTab = function (index) {
    for (var i = 0; i < this.tabs.length; i++) {
        document.getElementById(this.tabs[i].tid).className = i == index ? 'emis-web-tab-active' : 'emis-web-tab';
        document.getElementById(this.tabs[i].pid).style.display = i == index ? '' : 'none';
    }
};

eTab.prototype.init = function () {
    this.selectTab(0);
};
