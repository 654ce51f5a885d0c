// Calendar3: a date picker opened by a read-only input.
// new Calendar(beginYear, endYear, language, splitter, format, order).show(input) writes the picked date, in format, into input.
function Calendar(beginYear, endYear, language, splitter, format, order) {
    this.beginYear = beginYear;
    this.endYear = endYear;
    this.format = format || ('yyyy' + splitter + 'MM' + splitter + 'dd');
}

Calendar.prototype.show = function (input) {
    Calendar.close();
    var match = /(\d{4})\D(\d{1,2})\D(\d{1,2})/.exec(input.value);
    var date = match ? new Date(+match[1], match[2] - 1, +match[3]) : new Date();
    this.input = input;
    this.year = Math.min(Math.max(date.getFullYear(), this.beginYear), this.endYear);
    this.month = date.getMonth();
    this.panel = document.createElement('div');
    this.panel.id = '_emis_calendar';
    this.panel.style.cssText = 'position:absolute;z-index:1000;background:#fff;border:1px solid #718bb7;padding:2px;font-size:12px;';
    var rect = input.getBoundingClientRect();
    this.panel.style.left = rect.left + window.pageXOffset + 'px';
    this.panel.style.top = rect.bottom + window.pageYOffset + 'px';
    document.body.appendChild(this.panel);
    this.draw();
};

Calendar.close = function () {
    var panel = document.getElementById('_emis_calendar');
    if (panel) {
        panel.parentNode.removeChild(panel);
    }
};

Calendar.prototype.draw = function () {
    var self = this, html = ['<select class="cal_year">'], i;
    for (i = this.beginYear; i <= this.endYear; i++) {
        html.push('<option value="' + i + '"' + (i == this.year ? ' selected' : '') + '>' + i + '</option>');
    }
    html.push('</select><select class="cal_month">');
    for (i = 0; i < 12; i++) {
        html.push('<option value="' + i + '"' + (i == this.month ? ' selected' : '') + '>' + (i + 1) + '</option>');
    }
    html.push('</select> <span class="cal_close" style="cursor:pointer;">×</span>');
    html.push('<table cellspacing="1" cellpadding="2"><tr><td>日</td><td>一</td><td>二</td><td>三</td><td>四</td><td>五</td><td>六</td></tr><tr>');
    var first = new Date(this.year, this.month, 1).getDay();
    var days = new Date(this.year, this.month + 1, 0).getDate();
    for (i = 0; i < first; i++) {
        html.push('<td></td>');
    }
    for (i = 1; i <= days; i++) {
        html.push('<td class="cal_day" data-day="' + i + '" style="cursor:pointer;text-align:right;">' + i + '</td>');
        if ((first + i) % 7 == 0) {
            html.push('</tr><tr>');
        }
    }
    html.push('</tr></table>');
    this.panel.innerHTML = html.join('');
    this.panel.querySelector('.cal_year').onchange = function () { self.year = +this.value; self.draw(); };
    this.panel.querySelector('.cal_month').onchange = function () { self.month = +this.value; self.draw(); };
    this.panel.onclick = function (e) {
        var day = e.target.getAttribute('data-day');
        if (day) {
            self.input.value = self.formatDate(new Date(self.year, self.month, +day));
        }
        if (day || e.target.className == 'cal_close') {
            Calendar.close();
        }
    };
};

Calendar.prototype.formatDate = function (date) {
    var pad = function (n) { return (n < 10 ? '0' : '') + n; };
    return this.format.replace('yyyy', date.getFullYear())
        .replace('MM', pad(date.getMonth() + 1)).replace('dd', pad(date.getDate()))
        .replace('M', date.getMonth() + 1).replace('d', date.getDate());
};
