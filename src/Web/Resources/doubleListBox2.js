// eMIS.Web eDoubleListBox2: moves items between the source list {id}_SBox and the chosen list {id}_VBox;
// the hidden field {id} holds the chosen values joined by ','.
// The script eDoubleListBox2.Render writes calls element.attachEvent, which only old IE had: supply it.
if (!Element.prototype.attachEvent) {
    Element.prototype.attachEvent = function (type, handler) {
        this.addEventListener(type.replace(/^on/, ''), handler);
        return true;
    };
}

function eDoubleListBox2(id) {
    this.id = id;
}

eDoubleListBox2.prototype.move = function (from, to, all) {
    var source = document.getElementById(this.id + from), target = document.getElementById(this.id + to), moving = [], i;
    for (i = 0; i < source.options.length; i++) {
        if (all || source.options[i].selected) {
            moving.push(source.options[i]);
        }
    }
    for (i = 0; i < moving.length; i++) {
        target.appendChild(moving[i]);
    }
    var values = [], chosen = document.getElementById(this.id + '_VBox').options;
    for (i = 0; i < chosen.length; i++) {
        values.push(chosen[i].value);
    }
    document.getElementById(this.id).value = values.join(',');
};

eDoubleListBox2.prototype.select = function () { this.move('_SBox', '_VBox', false); };
eDoubleListBox2.prototype.unSelect = function () { this.move('_VBox', '_SBox', false); };
eDoubleListBox2.prototype.selectAll = function () { this.move('_SBox', '_VBox', true); };
eDoubleListBox2.prototype.selectNone = function () { this.move('_VBox', '_SBox', true); };
