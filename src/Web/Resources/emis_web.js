// eMIS.Web: the Namer functions. They set the grid's hidden fields and submit the page's form.
function _emis_field(name) {
    return document.getElementById(name) || document.getElementsByName(name)[0];
}

function _emis_submit(action, keyValue) {
    _emis_field('_emis_action').value = action;
    if (keyValue != null && _emis_field('_emis_keyvalue')) {
        _emis_field('_emis_keyvalue').value = keyValue;
    }
    document.forms[0].submit();
}

function _emis_checkedKeys() {
    var keys = [];
    var boxes = document.getElementsByName('_ckbrow');
    for (var i = 0; i < boxes.length; i++) {
        if (boxes[i].checked) {
            keys.push(boxes[i].value);
        }
    }
    return keys;
}

function _add() {
    _emis_submit('add', '');
}

function _modify() {
    var keys = _emis_checkedKeys();
    if (keys.length == 0) {
        alert('请选择要修改的记录');
        return;
    }
    _emis_submit('edit', keys[0]);
}

function _delete() {
    var keys = _emis_checkedKeys();
    if (keys.length == 0) {
        alert('请选择要删除的记录');
        return;
    }
    if (confirm('确定删除选中的' + keys.length + '条记录吗？')) {
        _emis_submit('delete', keys.join(','));
    }
}

function _save() {
    _emis_submit('save', null);
}

function _return() {
    _emis_submit('select', '');
}

function _reload() {
    document.forms[0].submit();
}

function _select() {
    _emis_submit('select', null);
}
