// eMIS.Web's other controls in the browser (example/Controls.aspx): double lists, tabs, toolbar2, date box, page styles.
const { test, before, after } = require('node:test');
const assert = require('node:assert');
const { browser, signedIn } = require('./site');

let b, page;
before(async () => { b = await browser(); page = await signedIn(b, '/Controls.aspx'); });
after(async () => { await b.close(); });

const options = id => page.$$eval(`#${id} option`, o => o.map(x => x.value).join(','));

test('eDoubleListBox moves items by double click, all and none, and keeps the hidden value', async () => {
    await page.selectOption('#emis_dbListBox_list1', 'sh');
    await page.dblclick('#emis_dbListBox_list1 option[value=sh]');
    assert.strictEqual(await options('list1_VBox'), 'sh');
    assert.strictEqual(await page.inputValue('#list1'), 'sh');
    await page.click('#listDiv1 >> text=全选');
    assert.strictEqual(await page.inputValue('#list1'), 'sh,bj,gz,r&d');
    assert.strictEqual(await page.textContent('#list1_VBox option[value="r&d"]'), 'R&D <Team>');
    await page.click('#listDiv1 >> text=清空');
    assert.strictEqual(await page.inputValue('#list1'), '');
    assert.strictEqual(await options('emis_dbListBox_list1'), 'sh,bj,gz,r&d');
});

test('eDoubleListBox2 moves items through attachEvent handlers and keeps the hidden value', async () => {
    await page.click('#list2_sall');
    assert.strictEqual(await page.inputValue('#list2'), 'red,green,blue');
    await page.selectOption('#list2_VBox', 'green');
    await page.dblclick('#list2_VBox option[value=green]');
    assert.strictEqual(await page.inputValue('#list2'), 'red,blue');
    await page.click('#list2_snone');
    assert.strictEqual(await options('list2_SBox'), 'green,red,blue');
    // the source box runs the listener the page added, with its string argument as given
    await page.dblclick('#list2_SBox option[value=red]');
    assert.strictEqual(await page.textContent('#clicked'), "list2's source");
    assert.strictEqual(await options('list2_SBox'), 'green,red,blue');
});

test('eTabPanel shows the clicked tab only; eToolbar2 runs its button; styles are applied', async () => {
    assert.ok(await page.isVisible('#tabs1_tab_0_cont'));
    await page.click('#tabs1_tab_2');
    assert.ok(await page.isVisible('#tabs1_tab_2_cont'));
    assert.ok(!(await page.isVisible('#tabs1_tab_0_cont')));
    assert.strictEqual(await page.getAttribute('#tabs1_tab_2', 'class'), 'biaoqian_active');
    assert.strictEqual(await page.getAttribute('#tabs1_tab_0', 'class'), 'biaoqian');
    assert.strictEqual(await page.$eval('#tabs1_emis_table', t => t.style.width), '400px');
    // a second panel on the page switches its own tabs only and is fitted to its own box
    await page.click('#tabs2_tab_1');
    assert.ok(await page.isVisible('#tabs2_tab_1_cont'));
    assert.ok(!(await page.isVisible('#tabs2_tab_0_cont')));
    assert.ok(await page.isVisible('#tabs1_tab_2_cont'));
    assert.strictEqual(await page.$eval('#tabs2_emis_table', t => t.style.width), '300px');

    await page.click('#toolbarDiv >> text=按钮二');
    assert.strictEqual(await page.textContent('#clicked'), '按钮二');
    assert.match(await page.textContent('#themeStyle'), /#f5f7fa/);
    assert.match(await page.textContent('#defaultStyle'), /controls_toolbar_outbutton/);
    assert.strictEqual(await page.evaluate(() => typeof _add), 'function');
});

test('the date box keeps the picked date and a post gives the page both lists\' values', async () => {
    await page.click('#date1');
    await page.selectOption('#_emis_calendar .cal_year', { value: '2021' });
    await page.selectOption('#_emis_calendar .cal_month', { value: '0' });
    await page.click('#_emis_calendar td[data-day="9"]');
    assert.strictEqual(await page.inputValue('#date1'), '2021-01-09');

    for (const v of ['bj', 'gz']) {
        await page.selectOption('#emis_dbListBox_list1', v);
        await page.dblclick(`#emis_dbListBox_list1 option[value=${v}]`);
    }
    await page.click('#list2_sall');
    await page.selectOption('#list2_VBox', 'green');
    await page.dblclick('#list2_VBox option[value=green]');
    await Promise.all([page.waitForNavigation(), page.click('#submit1')]);
    assert.strictEqual(await page.textContent('#posted'), 'list1=bj,gz;list2=red,blue;date1=2021-01-09');
});
