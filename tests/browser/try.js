const { browser, signedIn } = require('/work/main/tests/browser/site');
(async () => {
  const b = await browser();
  const page = await signedIn(b, process.argv[2] || '/Web2.aspx');
  page.on('console', m => console.log('console:', m.text()));
  page.on('pageerror', e => console.log('pageerror:', e.message));
  await page.waitForTimeout(1500);
  console.log((await page.content()).replace(/<script[\s\S]*?<\/script>/g,'').replace(/<div class="aspNetHidden">[\s\S]*?<\/div>/g, '').slice(0, 9000));
  await b.close();
})();
