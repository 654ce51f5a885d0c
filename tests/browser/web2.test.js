// eMIS.Web2 in the browser (example/Web2.aspx): grid, trees, form with its uploads, date box, and eHandler behind them.
const { test, before, after } = require('node:test');
const assert = require('node:assert');
const fs = require('node:fs');
const os = require('node:os');
const path = require('node:path');
const { browser, signedIn, sql, resetData } = require('./site');

let b;
before(async () => { resetData(); b = await browser(); });
after(async () => { await b.close(); });

function file(name, text) {
    const p = path.join(os.tmpdir(), name);
    fs.writeFileSync(p, text);
    return p;
}

test('eGridView2 loads its first page from eHandler and page(2) the next rows', async () => {
    const page = await signedIn(b, '/Web2.aspx');
    await page.waitForSelector('#grid2_ckb0');
    assert.strictEqual(await page.inputValue('#grid2_ckb0'), 'd01');
    assert.strictEqual(await page.locator('input[name=grid2_ckbrow]').count(), 5);
    await page.click('#gridDiv >> text=[2]');
    await page.waitForFunction(() => document.getElementById('grid2_ckb0').value == 'd06');
    await page.click('#gridDiv tr:nth-child(2) td:nth-child(3)');
    assert.ok(await page.isChecked('#grid2_ckb0'));
    await page.close();
});

test('eTreeView opens its root, expands a node from the database, collapses it and runs a node\'s event', async () => {
    const page = await signedIn(b, '/Web2.aspx');
    await page.waitForSelector('#tree1_n1');
    await page.click('#tree1_n1_img_');
    await page.waitForSelector('#tree1_n11');
    assert.strictEqual(await page.textContent('#tree1_n1_subdiv'), '\u00a0计算机学院\u00a0数学学院');
    assert.match(await page.getAttribute('#tree1_n1_img_ img', 'src'), /img-minus\.gif$/);
    await page.click('#tree1_n1_img_');
    assert.ok(!(await page.isVisible('#tree1_n11')));
    assert.match(await page.getAttribute('#tree1_n1_img_ img', 'src'), /img-plus\.gif$/);
    await page.click('#tree1_n2');
    assert.strictEqual(await page.textContent('#clicked'), 'n2');
    await page.waitForSelector('#tree1_n21');

    await page.waitForSelector('#tree2_a');
    await page.click('#tree2_a_img_');
    await page.waitForSelector('#tree2_a1');
    await page.close();
});

for (const merge of [false, true]) {
    test(`eFormView ${merge ? 'merged into its template' : 'shown'} saves each field type`, async () => {
        const [key, name, row] = merge ? ['d04', '赵六', 3] : ['d02', '李四', 1];
        const page = await signedIn(b, `/Web2.aspx?_emis_keyvalue=${key}` + (merge ? '&merge=1' : ''));
        assert.strictEqual(await page.inputValue('#name'), name);
        assert.strictEqual(await page.inputValue('#status'), '2');
        const frame = page.frameLocator('#attachments_ifrm');
        await frame.locator('#file1').setInputFiles(file('emis-web2.txt', 'web2 attachment'));
        await frame.locator('#upload').click();
        await page.waitForFunction(() => document.getElementById('attachments').value.length > 0);
        const attachment = await page.inputValue('#attachments');
        assert.match(attachment, /^[0-9a-f]{32}\.txt$/);
        assert.strictEqual(await page.textContent('#attachments_fileList'), attachment);

        await page.click('#birthday');
        await page.selectOption('#_emis_calendar .cal_year', { value: '2022' });
        await page.selectOption('#_emis_calendar .cal_month', { value: '1' });
        await page.click('#_emis_calendar td[data-day="3"]');
        await page.selectOption('#status', { value: '1' });
        await page.click('#category');
        await page.click('#category_values td:has-text("职员")');
        await page.fill('#remark', merge ? 'merged' : 'shown');
        await page.setInputFiles('#filepath', file('emis-disk.txt', 'on disk'));
        await page.setInputFiles('#photo', file('emis-photo.txt', 'in the database'));
        await Promise.all([page.waitForNavigation(), page.click('#save')]);
        await page.waitForSelector('#name');

        assert.strictEqual(sql(`select concat_ws('|', birthday, status, category, remark, memo, filepath, photo_file, photo, attachments) from emis_demo where id='${key}'`),
            `2022-02-03|1|职员|${merge ? 'merged' : 'shown'}|m|upload/emis-disk.txt|emis-photo.txt|in the database|${attachment}`);
        assert.strictEqual(fs.readFileSync(path.join(__dirname, '../../example/upload2', attachment), 'utf8'), 'web2 attachment');
        assert.strictEqual(await page.inputValue('#birthday'), '2022-02-03');

        await page.waitForSelector(`#grid2_ckb${row}`);
        const [popup] = await Promise.all([page.waitForEvent('popup'), page.click(`#gridDiv span[title="${attachment}"]`)]);
        await popup.waitForLoadState();
        assert.strictEqual(await popup.textContent('body'), 'web2 attachment');
        await page.close();
    });
}
