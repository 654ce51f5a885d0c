// eMIS.Web eTabPanel {id}: tab i of count shows its content {id}_tab_{i}_cont and hides the others.
function _tab_click(index, count, id) {
    for (var i = 0; i < count; i++) {
        document.getElementById(id + '_tab_' + i).className = i == index ? 'biaoqian_active' : 'biaoqian';
        document.getElementById(id + '_tab_' + i + '_cont').style.display = i == index ? '' : 'none';
    }
}

// fits the panel {id}_emis_table to the width and height of its container
function _emis_tab_resize(id) {
    var table = document.getElementById(id + '_emis_table');
    var cont = document.getElementById(id + '_emis_cont');
    table.style.width = table.parentNode.clientWidth + 'px';
    var height = table.parentNode.clientHeight - cont.offsetTop;
    if (height > 0) {
        cont.style.height = height + 'px';
    }
}
