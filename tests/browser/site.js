// Helpers for the browser tests: the running example site (./run.sh test starts it), headless chromium, MariaDB.
const { chromium } = require('playwright-core');
const { execFileSync } = require('node:child_process');
const fs = require('node:fs');
const path = require('node:path');

const SITE = process.env.EMIS_SITE || 'http://127.0.0.1:8080';

async function browser() {
    return chromium.launch({
        executablePath: '/usr/bin/chromium',
        args: ['--no-sandbox', '--disable-gpu', '--disable-quic', '--no-first-run', '--disable-background-networking',
            '--disable-component-update', '--disable-sync'],
    });
}

async function signedIn(b, path) {
    const page = await b.newPage();
    page.on('dialog', dialog => dialog.accept());
    await page.goto(SITE + '/Login.aspx');
    await page.fill('#userName', 'tester');
    await Promise.all([page.waitForNavigation(), page.click('#login')]);
    if (path) {
        await page.goto(SITE + path);
    }
    return page;
}

function sql(query) {
    return execFileSync('mysql', ['-N', '--default-character-set=utf8mb4', 'emis', '-e', query]).toString().trim();
}

// the example site's demo data as example/App_Data/emis.sql creates it, and no uploaded files
function resetData() {
    for (const dir of ['upload', 'upload2']) {
        fs.rmSync(path.join(__dirname, '../../example', dir), { recursive: true, force: true });
    }
    execFileSync('mysql', ['--default-character-set=utf8mb4', 'emis'],
        { input: fs.readFileSync(path.join(__dirname, '../../example/App_Data/emis.sql')) });
}

module.exports = { SITE, browser, signedIn, sql, resetData };
