// eMIS.Web2: what the controls share on the client.
var _resourcesPath = window._resourcesPath || '';

// asks eHandler (ResourcesPath/handler/) for the HTML of the control the page saved in Session under cid
function _emis_handler(cid, query, callback) {
    var xhr = new XMLHttpRequest();
    xhr.open('GET', _resourcesPath + '/handler/eHandler.ashx?cid=' + encodeURIComponent(cid) + '&' + query, true);
    xhr.onload = function () { callback(xhr.responseText); };
    xhr.send();
}

function _showFile(url) {
    window.open(url);
}
