// eMIS.Web eGridView: row selection, row double click and paging.
function _selectAll(checkbox) {
    var boxes = document.getElementsByName('_ckbrow');
    for (var i = 0; i < boxes.length; i++) {
        boxes[i].checked = checkbox.checked;
    }
}

function _onrowclick(row) {
    var box = document.getElementById('_ckb' + row);
    box.checked = !box.checked;
}

function _onrowdblclick(keyValue) {
    _emis_submit('edit', keyValue);
}

function _page(pageIndex) {
    if (pageIndex !== undefined) {
        _emis_field('_emis_grid_pageindex').value = pageIndex;
    }
    _emis_submit('select', null);
}
