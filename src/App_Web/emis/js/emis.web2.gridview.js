// eMIS.Web2 eGridView2 on the client: loads the grid's HTML, page by page, from eHandler.
function eGridView(uniqueId, id) {
    this.uniqueId = uniqueId;
    this.id = id;
    this.renderTo = '';
    this.pageIndex = 1;
}

eGridView.prototype.load = function () {
    this.page(this.pageIndex);
};

eGridView.prototype.page = function (pageIndex) {
    var grid = this;
    _emis_handler(this.uniqueId, 'page=' + pageIndex, function (html) {
        grid.pageIndex = pageIndex;
        document.getElementById(grid.renderTo).innerHTML = html;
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
