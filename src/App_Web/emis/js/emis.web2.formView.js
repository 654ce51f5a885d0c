// eMIS.Web2 eFormView on the client: the combox value panel and the files of an eFormFileUpload2 field.
var _resourcePath = '';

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

// lists the '|'-separated file names of hidden {id} into {id}_fileList
function _showUploadFiles(id) {
    var names = document.getElementById(id).value.split('|'), list = document.getElementById(id + '_fileList');
    list.innerHTML = '';
    for (var i = 0; i < names.length; i++) {
        if (names[i].length > 0) {
            list.appendChild(document.createElement('div')).textContent = names[i];
        }
    }
}
