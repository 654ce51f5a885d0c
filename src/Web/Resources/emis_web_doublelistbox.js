// eMIS.Web eDoubleListBox: moves items between the source list emis_dbListBox_{id} and the chosen list {id}_VBox;
// the hidden field {id} holds the chosen values joined by ','.
function _eDbouleListBox_move(id, fromId, toId, all) {
    var from = document.getElementById(fromId), to = document.getElementById(toId), moving = [], i;
    for (i = 0; i < from.options.length; i++) {
        if (all || from.options[i].selected) {
            moving.push(from.options[i]);
        }
    }
    for (i = 0; i < moving.length; i++) {
        to.appendChild(moving[i]);
    }
    var values = [], chosen = document.getElementById(id + '_VBox').options;
    for (i = 0; i < chosen.length; i++) {
        values.push(chosen[i].value);
    }
    document.getElementById(id).value = values.join(',');
}

function _eDbouleListBox_S_dblClick(id) {
    _eDbouleListBox_move(id, 'emis_dbListBox_' + id, id + '_VBox', false);
}

function _eDbouleListBox_V_dblClick(id) {
    _eDbouleListBox_move(id, id + '_VBox', 'emis_dbListBox_' + id, false);
}

function _eDbouleListBox_selectAll(id) {
    _eDbouleListBox_move(id, 'emis_dbListBox_' + id, id + '_VBox', true);
}

function _eDbouleListBox_selectNone(id) {
    _eDbouleListBox_move(id, id + '_VBox', 'emis_dbListBox_' + id, true);
}
