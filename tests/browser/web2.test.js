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
    // a second grid on the page loads too
    await page.waitForSelector('#grid4_ckb1');
    assert.strictEqual(await page.inputValue('#grid4_ckb1'), '2');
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
        await page.setInputFiles('#filepath', file('emis-disk.txt', merge ? 'merged on disk' : 'on disk'));
        await page.setInputFiles('#photo', file('emis-photo.txt', 'in the database'));
        await Promise.all([page.waitForNavigation(), page.click('#save')]);
        await page.waitForSelector('#name');

        assert.strictEqual(sql(`select concat_ws('|', birthday, status, category, remark, memo, photo_file, photo, attachments) from emis_demo where id='${key}'`),
            `2022-02-03|1|职员|${merge ? 'merged' : 'shown'}|m|emis-photo.txt|in the database|${attachment}`);
        // the second form's file of the same name is kept beside the first one, under a unique name
        const disk = sql(`select filepath from emis_demo where id='${key}'`);
        assert.match(disk, merge ? /^upload\/[0-9a-f]{32}_emis-disk\.txt$/ : /^upload\/emis-disk\.txt$/);
        assert.strictEqual(fs.readFileSync(path.join(__dirname, '../../example', disk), 'utf8'), merge ? 'merged on disk' : 'on disk');
        assert.strictEqual(fs.readFileSync(path.join(__dirname, '../../example/upload/emis-disk.txt'), 'utf8'), 'on disk');
        assert.strictEqual(fs.readFileSync(path.join(__dirname, '../../example/upload2', attachment), 'utf8'), 'web2 attachment');
        assert.strictEqual(await page.inputValue('#birthday'), '2022-02-03');

        await page.waitForSelector(`#grid2_ckb${row}`);
        const [popup] = await Promise.all([page.waitForEvent('popup'), page.click(`#gridDiv span[title="${attachment}"]`)]);
        await popup.waitForLoadState();
        assert.strictEqual(await popup.textContent('body'), 'web2 attachment');
        await page.close();
    });
}

test('eFormView shows a key and values with quotes and markup as they are and saves them back', async () => {
    sql(`update emis_demo set id='d''06', name='O''Neil <b>Team</b>', memo='a"b', remark='<i>note</i>', category='R&D <Team>', attachments='a''b.txt' where id='d06'`);
    sql(`insert into emis_status values ('R&D <Team>', '3')`);
    const page = await signedIn(b, `/Web2.aspx?_emis_keyvalue=${encodeURIComponent("d'06")}`);
    assert.strictEqual(await page.inputValue('#name'), "O'Neil <b>Team</b>");
    assert.strictEqual(await page.inputValue('#memo'), 'a"b');
    assert.strictEqual(await page.inputValue('#remark'), '<i>note</i>');
    assert.strictEqual(await page.inputValue('#category'), 'R&D <Team>');
    assert.strictEqual(await page.inputValue('#attachments'), "a'b.txt");
    assert.deepStrictEqual(await page.$$eval('#status option', o => o.map(x => x.value + '=' + x.text)), ['1=在职', '2=离职', '3=R&D <Team>']);
    await page.fill('#category', '');
    await page.click('#category');
    await page.click('#category_values td:has-text("R&D <Team>")');
    assert.strictEqual(await page.inputValue('#category'), 'R&D <Team>');

    // (the host's request validation turns away posted markup)
    await page.fill('#name', "O'Neil & Team");
    await page.fill('#remark', "it's saved");
    await page.fill('#category', 'R&D');
    await Promise.all([page.waitForNavigation(), page.click('#save')]);
    await page.waitForSelector('#name');
    assert.strictEqual(await page.inputValue('#name'), "O'Neil & Team");
    assert.strictEqual(sql(`select concat_ws('|', name, remark, memo, category, attachments) from emis_demo where id='d''06'`), `O'Neil & Team|it's saved|a"b|R&D|a'b.txt`);
    await page.close();
});
