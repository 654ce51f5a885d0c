// eMIS.Web eFormView: save and return, and the combox value panel.
function _save() {
    document.getElementsByName('_emis_action')[0].value = 'save';
    document.forms[0].submit();
}

function _return() {
    document.getElementsByName('_emis_action')[0].value = 'select';
    document.forms[0].submit();
}

function _showComboxValuePanel(id) {
    var input = document.getElementById(id);
    var panel = document.getElementById(id + '_values');
    panel.style.position = 'absolute';
    panel.style.left = input.getBoundingClientRect().left + window.pageXOffset + 'px';
    panel.style.top = input.getBoundingClientRect().bottom + window.pageYOffset + 'px';
    panel.style.display = '';
}

function _selectComboxValue(id, value) {
    document.getElementById(id).value = value;
    document.getElementById(id + '_values').style.display = 'none';
}
