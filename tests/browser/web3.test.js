// eMIS.Web3 in the browser (example/Web3.aspx): toolbar, tabs, grid, trees and selects, with eHandler behind them.
const { test, before, after } = require('node:test');
const assert = require('node:assert');
const { browser, signedIn, sql, resetData } = require('./site');

let b, page;
before(async () => { resetData(); b = await browser(); page = await signedIn(b, '/Web3.aspx'); });
after(async () => { await b.close(); });

const shown = id => page.$eval('#' + id, e => e.style.display != 'none');

test('eTab switches panels from its tabs and from the eToolbar buttons', async () => {
    assert.ok(await shown('panel1'));
    assert.ok(!(await shown('panel2')));
    await page.click('#tab3_tab_1');
    assert.ok(await shown('panel2'));
    assert.ok(!(await shown('panel1')));
    assert.strictEqual(await page.getAttribute('#tab3_tab_1', 'class'), 'emis-web-tab-active');
    await page.click('#toolbar3 >> text=第一页');
    assert.ok(await shown('panel1'));
});

test('eGridView3 shows its first page and page(2) the next rows', async () => {
    await page.waitForSelector('#grid3_ckb0');
    assert.strictEqual(await page.inputValue('#grid3_ckb0'), 'd01');
    await page.click('#gridDiv >> text=[2]');
    await page.waitForFunction(() => document.getElementById('grid3_ckb0').value == 'd06');
    await page.click('#gridDiv tr:nth-child(3) td:nth-child(2)');
    assert.ok(await page.isChecked('#grid3_ckb1'));
    // stored values with quotes and markup show as they are
    sql(`update emis_demo set name='O''Neil <b>Team</b>' where id='d07'`);
    await page.evaluate(() => grid3.page(2));
    await page.waitForFunction(() => document.getElementById('grid3_ckb1').value == 'd07' && !document.getElementById('grid3_ckb1').checked);
    assert.strictEqual(await page.textContent('#gridDiv tr:nth-child(3) td:nth-child(2)'), "O'Neil <b>Team</b>");
});

test('each eTreeView3 expands a node to its children, collapses it, and runs a node\'s event', async () => {
    await page.click('#tab3_tab_1');
    await page.click('#tree3_root_img_');
    await page.waitForSelector('#tree3_n1');
    await page.click('#tree3_n1_img_');
    await page.waitForSelector('#tree3_n12');
    assert.strictEqual(await page.textContent('#tree3_n1_subdiv'), '\u00a0计算机学院\u00a0数学学院');
    await page.click('#tree3_n1_img_');
    assert.ok(!(await page.isVisible('#tree3_n12')));
    await page.click('#tree3_n2');
    assert.strictEqual(await page.textContent('#clicked'), 'n2');

    await page.click('#tree4_root_img_');
    await page.waitForSelector('#tree4_b');
    assert.strictEqual(await page.textContent('#tree4_root_subdiv'), '\u00a0甲\u00a0乙');
    await page.click('#tree4_a_img_');
    await page.waitForSelector('#tree4_a1');
    assert.strictEqual(await page.locator('#tree4_a1_img_').count(), 0);
    await page.click('#tree4_a1');
    assert.strictEqual(await page.textContent('#clicked'), "a1's");
});

test('each eSelect lists its options from the database, the filtered one only the matching rows', async () => {
    await page.waitForSelector('#status3');
    assert.deepStrictEqual(await page.$$eval('#status3 option', o => o.map(x => x.value + '=' + x.text)), ['1=在职', '2=离职']);
    await page.waitForSelector('#nodes3');
    assert.deepStrictEqual(await page.$$eval('#nodes3 option', o => o.map(x => x.value + '=' + x.text)), ['n11=计算机学院', 'n12=数学学院']);
});
