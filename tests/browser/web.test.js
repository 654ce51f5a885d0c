// eMIS.Web in the browser: sign-in, page guard, the grid and form page (example/Default.aspx).
const { test, before, after } = require('node:test');
const assert = require('node:assert');
const fs = require('node:fs');
const path = require('node:path');
const { SITE, browser, signedIn, sql, resetData } = require('./site');

let b;
before(async () => { resetData(); b = await browser(); });
after(async () => { await b.close(); });

async function post(page, action) {
    await Promise.all([page.waitForNavigation(), action()]);
}

test('a request without a session gets the relogin message; the login page passes', async () => {
    const anonymous = await b.newPage();
    await anonymous.goto(SITE + '/Default.aspx');
    assert.match(await anonymous.textContent('body'), /SESSION 丢失/);
    await Promise.all([anonymous.waitForNavigation(), anonymous.click('text=重新登录')]);
    assert.strictEqual(await anonymous.locator('#userName').count(), 1);
    // the login page's name in the query string does not open another page
    const other = await anonymous.goto(SITE + '/Web3.aspx?back=Login.aspx');
    assert.match(await other.text(), /^<div>SESSION 丢失<\/div>/);
    const page = await signedIn(b);
    assert.strictEqual(await page.textContent('#userName'), 'tester');
    await page.close();
});

test('the grid pages, selects rows by click and opens a row by double click', async () => {
    const page = await signedIn(b, '/Default.aspx');
    assert.strictEqual(await page.locator('input[name=_ckbrow]').count(), 5);
    assert.strictEqual(await page.inputValue('#_ckb0'), 'd01');
    await page.click('#grid1 tr:nth-child(2) td:nth-child(3)');
    assert.ok(await page.isChecked('#_ckb0'));
    await page.click('#grid1 tr:nth-child(2) td:nth-child(3)');
    assert.ok(!(await page.isChecked('#_ckb0')));
    await page.check('#ckbSelectAll');
    assert.ok(await page.isChecked('#_ckb4'));

    await post(page, () => page.click('text=[2]'));
    assert.strictEqual(await page.inputValue('#_ckb0'), 'd06');

    await post(page, () => page.dblclick('#grid1 tr:nth-child(3) td:nth-child(3)'));
    assert.strictEqual(await page.inputValue('#name'), '吴九');
    assert.strictEqual(await page.inputValue('#_emis_keyvalue'), 'd07');
    await post(page, () => page.click('text=返回'));
    assert.strictEqual(await page.locator('input[name=_ckbrow]').count(), 5);
    await page.close();
});

test('add saves a new record with its calendar date, combox value and uploaded file; modify updates it', async () => {
    const page = await signedIn(b, '/Default.aspx');
    await post(page, () => page.click('text=添加'));
    assert.strictEqual(await page.inputValue('#name'), '');
    await page.fill('#name', '新人');
    await page.click('#birthday');
    await page.selectOption('#_emis_calendar .cal_year', '2020');
    await page.selectOption('#_emis_calendar .cal_month', { value: '4' });
    await page.click('#_emis_calendar td[data-day="6"]');
    assert.strictEqual(await page.inputValue('#birthday'), '2020-05-06');
    await page.click('#category');
    await page.click('#category_values td:has-text("职员")');
    assert.ok(!(await page.isVisible('#category_values')));
    await page.selectOption('#status', { value: '2' });
    await page.fill('#remark', '备注文字');
    const file = path.join(require('node:os').tmpdir(), 'emis-upload.txt');
    fs.writeFileSync(file, 'uploaded');
    await page.setInputFiles('#filepath', file);
    await post(page, () => page.click('text=保存'));
    await page.waitForSelector('#name');
    const key = await page.inputValue('#_emis_keyvalue');
    assert.match(key, /^[0-9a-f]{32}$/);
    assert.strictEqual(sql(`select concat_ws('|', name, category, status, birthday, remark, memo, filepath) from emis_demo where id='${key}'`),
        '新人|职员|2|2020-05-06|备注文字|demo|upload/emis-upload.txt');
    assert.strictEqual(fs.readFileSync(path.join(__dirname, '../../example/upload/emis-upload.txt'), 'utf8'), 'uploaded');

    await post(page, () => page.click('text=返回'));
    await page.check(`input[name=_ckbrow][value=d03]`);
    await post(page, () => page.click('text=修改'));
    assert.strictEqual(await page.inputValue('#name'), '王五');
    await page.fill('#name', '王五改');
    // a second file of the same name is kept beside the first one, under a unique name
    fs.writeFileSync(file, 'second');
    await page.setInputFiles('#filepath', file);
    await post(page, () => page.click('text=保存'));
    await page.waitForSelector('#name');
    assert.strictEqual(sql("select name from emis_demo where id='d03'"), '王五改');
    const second = sql("select filepath from emis_demo where id='d03'");
    assert.match(second, /^upload\/[0-9a-f]{32}_emis-upload\.txt$/);
    assert.strictEqual(fs.readFileSync(path.join(__dirname, '../../example', second), 'utf8'), 'second');
    assert.strictEqual(fs.readFileSync(path.join(__dirname, '../../example/upload/emis-upload.txt'), 'utf8'), 'uploaded');

    // a page is not taken as a file to keep
    const script = path.join(require('node:os').tmpdir(), 'emis-page.aspx');
    fs.writeFileSync(script, '<%@ Page Language="C#" %>');
    await page.setInputFiles('#filepath', script);
    await post(page, () => page.click('text=保存'));
    assert.match(await page.textContent('body'), /不允许上传此类型的文件：emis-page\.aspx/);
    assert.ok(!fs.existsSync(path.join(__dirname, '../../example/upload/emis-page.aspx')));
    assert.strictEqual(sql("select filepath from emis_demo where id='d03'"), second);
    await page.close();
});

test('a key and values with quotes and markup show and save as they are', async () => {
    sql(`update emis_demo set id='d''05', name='O''Neil <b>Team</b>', remark='<i>note</i>' where id='d05'`);
    const page = await signedIn(b, '/Default.aspx');
    const link = page.locator(`#grid1 tr:has(input[value="d'05"]) span.celllink`);
    assert.strictEqual(await link.textContent(), "O'Neil <b>Team</b>");
    await post(page, () => link.click());
    assert.strictEqual(await page.inputValue('#_emis_keyvalue'), "d'05");
    assert.strictEqual(await page.inputValue('#name'), "O'Neil <b>Team</b>");
    assert.strictEqual(await page.inputValue('#remark'), '<i>note</i>');
    // (the host's request validation turns away posted markup)
    await page.fill('#name', "O'Neil & Team");
    await page.fill('#remark', "it's saved");
    await post(page, () => page.click('text=保存'));
    await page.waitForSelector('#name');
    assert.strictEqual(await page.inputValue('#_emis_keyvalue'), "d'05");
    assert.strictEqual(await page.inputValue('#name'), "O'Neil & Team");
    assert.strictEqual(sql(`select concat_ws('|', name, remark) from emis_demo where id='d''05'`), "O'Neil & Team|it's saved");
    await page.close();
});

test('delete removes the two checked rows', async () => {
    const page = await signedIn(b, '/Default.aspx');
    await page.check('input[name=_ckbrow][value=d01]');
    await page.check('input[name=_ckbrow][value=d02]');
    await post(page, () => page.click('text=删除'));
    assert.strictEqual(sql("select count(*) from emis_demo where id in ('d01','d02')"), '0');
    assert.strictEqual(await page.locator('input[name=_ckbrow][value=d01]').count(), 0);
    await page.close();
});
